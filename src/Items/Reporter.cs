using System.Collections.Generic;

namespace at.zenterix.uwwtd2008.Items
{
    /// <summary>
    /// The reporter of a report period: its id and its member state, whose key (such as "AT")
    /// starts every code of its data and whose value is the state's name.
    /// </summary>
    public class Reporter
    {
        private long rptId;
        private KeyValuePair<string, string> state;

        public Reporter(long rptId, string stateKey, string stateName)
        {
            this.rptId = rptId;
            this.state = new KeyValuePair<string, string>(stateKey, stateName);
        }

        public long RptId
        {
            get { return rptId; }
        }

        public KeyValuePair<string, string> State
        {
            get { return state; }
        }
    }
}
