/*
 * Loads and caches one process-wide configuration, then answers section and appSettings lookups
 * from it. SetConfigurationFile fills the two static fields. Until it succeeds, or after it
 * throws, m_config is null and lookups fall back to ConfigurationManager's default application
 * configuration.
 */
using System.Configuration;
using System.IO;

namespace Connect.Client.Utilities
{
  public class ConfigUtil
  {
    #region Methods
    public static void SetConfigurationFile(string configFile)
    {
      // This is cleared first so that a missing file leaves lookups on the default configuration
      // rather than on a previously loaded one.
      m_config = null;
      m_configFile = configFile;

      if (string.IsNullOrEmpty(m_configFile))
      {
        // A null or empty path opens the executable's own config and records its real path, so
        // GetConfigurationFile then returns that path.
        m_config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
        m_configFile = m_config.FilePath;
        return;
      }

      if (!File.Exists(m_configFile))
      {
        throw new FileNotFoundException(m_configFile);
      }

      ExeConfigurationFileMap ecfMap = new ExeConfigurationFileMap();
      ecfMap.ExeConfigFilename = m_configFile;
      m_config = ConfigurationManager.OpenMappedExeConfiguration(ecfMap, ConfigurationUserLevel.None);
    }
    public static string GetConfigurationFile
    {
      get { return m_configFile; }
    }

    public static Configuration GetConfiguration
    {
      get { return m_config; }
    }

    public static object GetSection(string sectionName)
    {
      object section = null;
      if (m_config == null)
      {
        section = System.Configuration.ConfigurationManager.GetSection(sectionName);
      }
      else
      {
        section = m_config.GetSection(sectionName);
      }
      return section;
    }

    public static string GetApplicationSetting(string appSettingKey)
    {
      string appSetting = null;

      if (m_config != null)
      {
        KeyValueConfigurationCollection settings = m_config.AppSettings.Settings;
        // The indexer yields null for an absent key, so the result then stays null.
        KeyValueConfigurationElement elm = settings[appSettingKey];
        if (elm != null)
        {
          appSetting = elm.Value;
        }
      }
      else
      {
        appSetting = System.Configuration.ConfigurationManager.AppSettings[appSettingKey];
      }

      return appSetting;
    }

    #endregion Methods

    #region Member Variables

    private static string m_configFile = string.Empty;
    private static Configuration m_config = null;

    #endregion Member Variables
  }
}
