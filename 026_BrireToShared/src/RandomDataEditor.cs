/*
 * Property-grid editor that opens a modal RandomDataForm, bound to the object being edited, when
 * that object is a RealtimeDataSimulator. In every other context it falls back to the default
 * UITypeEditor behaviour.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using BrireTo.Data.Simulators;

namespace BrireTo.Shared
{
  public class RandomDataEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance is RealtimeDataSimulator)
      {
        return UITypeEditorEditStyle.Modal;
      }

      return base.GetEditStyle(context);
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (context != null && context.Instance is RealtimeDataSimulator && provider != null)
      {
        IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

        if (service != null)
        {
          RandomDataForm form = new RandomDataForm();

          form.Init(context.Instance as RealtimeDataSimulator);
          service.ShowDialog(form);
        }

        // The form works on the simulator passed to Init, so the incoming value is returned
        // unchanged, even when no editor service was found.
        return value;
      }

      return base.EditValue(context, provider, value);
    }
  }
}
