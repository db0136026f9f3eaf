namespace BraroVan.Models
{
    /// <summary>
    /// Visibility flags for six tabs. There is no base class and there are no JSON keys.
    /// </summary>
    public class ExpertItemTab
    {
        public ExpertItemTab()
        {
            // All six tabs start hidden. false is also the bool default, so the local only makes
            // that explicit and gives one place to change the starting state of every tab.
            bool defaultState = false;
            IsTbhCCPEVisible = defaultState;
            IsTbcCCPEVisible = defaultState;

            IsTbhCCPMVisible = defaultState;
            IsTbcCCPMVisible = defaultState;

            IsTbhCCPCVisible = defaultState;
            IsTbcCCPCVisible = defaultState;
        }

        /// <summary>
        /// Is Tag By Host Voice is visible
        /// </summary>
        public bool IsTbhCCPEVisible { get; set; }
        /// <summary>
        /// Is Tag By Call Voice is visible
        /// </summary>
        public bool IsTbcCCPEVisible { get; set; }

        /// <summary>
        /// Is Tag By Host Video is visible
        /// </summary>
        public bool IsTbhCCPMVisible { get; set; }
        /// <summary>
        /// Is Tag By Call Video Is Visible
        /// </summary>
        public bool IsTbcCCPMVisible { get; set; }


        /// <summary>
        /// Is Tag By Host Chat Is Visible
        /// </summary>
        public bool IsTbhCCPCVisible { get; set; }
        /// <summary>
        /// Is Tag By Call Chat Is visible
        /// </summary>
        public bool IsTbcCCPCVisible { get; set; }
    }
}
