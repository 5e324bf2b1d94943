/*
 * Provides one eagerly built instance through Instance; the private constructor keeps other code
 * from creating more.
 */
using System.Web;

namespace CalbeRo.configs
{
    public class UserGridConfigManager
    {
        private UserGridConfigManager() { }

        private static UserGridConfigManager userGridConfigManager = new UserGridConfigManager();

        public static UserGridConfigManager Instance()
        {
            return userGridConfigManager;
        }
    }
}
