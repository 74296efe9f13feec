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
        // the names the POS screens use for the same search fields
        All = ALL, None = ALL, Default = ALL, UNKNOWN = ALL, Other = ALL, CardAndId = ALL,
        Id = ID, ById = ID, ByVIPID = ID, ByVipId = ID, CARDNO = ID, Code = ID, MemberId = ID, NoIni = ID,
        ByMobile = Mobile,
        FACE = Face, ByFaceId = Face, ByFaceCustomer = Face, FaceGuid = Face, PersonId = Face
    }
}
