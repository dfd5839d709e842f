using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace RenraRix.Properties
{
  [CompilerGenerated]
  [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
  internal sealed class Settings : ApplicationSettingsBase
  {
    private static Settings defaultInstance;

    public static Settings Default
    {
      get
      {
        return defaultInstance;
      }
    }

    static Settings()
    {
      Settings.defaultInstance = (Settings) ApplicationSettingsBase.Synchronized(new Settings());
    }
  }
}
