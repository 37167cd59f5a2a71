using System.Reflection;
using BrireTo.TT.Common;

namespace BrireTo.TT.FIX
{
    /// <summary>
    /// SFE carries only FFT3, the same tag as the Eurex field.
    /// </summary>
    [Obfuscation(Exclude = true)]
    class SFEGroup : ExecutionOptionsGroup
    {
        public const string NAME = "SFE";

        public string FFT3
        {
            get { return GetStringValue(16103); }
            set { SetStringValue(16103, value); }
        }
    }
}
