namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Key of a receiving area within a report period, used to link sensitive areas after an
    /// import. Keys compare by reference, so several areas can point to the same sensitive area.
    /// </summary>
    internal class RcaRef
    {
        public object repID;
        public string rcaCode;
    }
}
