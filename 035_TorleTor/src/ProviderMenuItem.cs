/*
 * A toolbar button that carries its provider and shows the provider's name.
 */
using DevExpress.XtraBars;
using BrireTo;

namespace TorleTor
{
    class ProviderMenuItem : BarButtonItem
    {
        public ProviderMenuItem(IProvider provider)
        {
            Provider = provider;
            Caption = provider.Name;
        }

        public IProvider Provider { get; private set; }
    }
}
