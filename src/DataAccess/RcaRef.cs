namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// Key of a receiving area within a report period, used to link sensitive areas after an
    /// import. Two keys with the same report id and code are equal.
    /// </summary>
    internal class RcaRef
    {
        public object repID;
        public string rcaCode;

        public override bool Equals(object obj)
        {
            RcaRef other = obj as RcaRef;
            return other != null && Equals(repID, other.repID) && Equals(rcaCode, other.rcaCode);
        }

        public override int GetHashCode()
        {
            return (repID == null ? 0 : repID.GetHashCode()) ^ (rcaCode == null ? 0 : rcaCode.GetHashCode());
        }
    }
}
