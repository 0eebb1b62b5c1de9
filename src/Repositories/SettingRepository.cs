/*
 * Returns the requested setting name itself as its value.
 */
namespace ZALBEFEN.Addins.WindowsWordAddin.Repositories
{
    public class SettingRepository
    {
        public string GetSetting(string setting)
        {
            return setting; 
        }
    }
}
