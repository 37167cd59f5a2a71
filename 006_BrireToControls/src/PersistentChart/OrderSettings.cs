using System;

namespace BrireTo.Controls.PersistentChart
{
    /// <summary>
    /// Chart Order Setting
    /// </summary>
    [Serializable]
    public class OrderSettings
    {
        /// <summary>Order quantity</summary>
        public decimal SelectedQty { get; set; } = 1;
        /// <summary>Order exchange/server route</summary>
        public int SelectedRoute { get; set; } = 2;
        /// <summary>Selected algo</summary>
        public int SelectedAlgo { get; set; } = -1;

        /// <summary>The currently selected account.</summary>
        public string SelectedAccount { get; set; } = string.Empty;

        /// <summary>The currently selected client ID.</summary>
        public string SelectedClientID { get; set; } = string.Empty;

        /// <summary>Currently selected strategy ID</summary>
        public int SelectedStrategyID { get; set; } = -1;
    }
}
