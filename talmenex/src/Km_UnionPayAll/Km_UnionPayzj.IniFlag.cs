namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 交易类型 of umsDevTool_sp30.dll's SP30_DevTool_YLDS (Km_UnionPayzj). The tree holds the
    /// names only, not the vendor's numbers (wf_execute shows they lie in 1-8): these are in the
    /// order the provider declares its jobs, to be set from the vendor's documentation.
    /// </summary>
    public enum IniFlag
    {
        Balance = 1,
        Cancel,
        Recover,
        Return,
        Sale,
        Settle,
        SignIn
    }
}
