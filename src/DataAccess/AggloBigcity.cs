namespace at.zenterix.uwwtd2008.DataAccess
{
    /// <summary>
    /// An agglomeration whose big city was unknown during the text import; the big city is
    /// created and linked after all lines are read.
    /// </summary>
    internal struct AggloBigcity
    {
        public string bigID;
        public object repID;
        public string refAggloID;
    }
}
