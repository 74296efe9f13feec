namespace VelleVel
{
    /// <summary>
    /// Field a member search matches on; ALL is -1 so that it stays apart from the specific fields
    /// starting at zero.
    /// </summary>
    public enum VipQueryEnum
    {
        ALL = -1,
        ID = 0,
        Mobile = 1,
        Tel = 2,
        Name = 3,
        Face = 4,
    }
}
