/*
 * Loads appsettings.json once into a static configuration and exposes named settings as static
 * string properties, each read again from that configuration on every access.
 */
using Microsoft.Extensions.Configuration;

namespace Jalronor.PeerReview.Assignmen.Infrastructure.DataBase.Configuration
{
    public class Configuration
    {
        /// <summary>
        /// The file is required, so a missing file throws on first use of the class;
        /// reload-on-change lets later edits show through the properties.
        /// </summary>
        public  static readonly IConfiguration Config = new ConfigurationBuilder().AddJsonFile("appsettings.json", false, true).Build();
        public  static string connection => Config["ConnectionStrings:DbConnection"];
        public  static string APIKey => Config["APIAuthentication:APIKey"];
        public  static string APIValue => Config["APIAuthentication:APIValue"];
        public  static string ImagePath => Config["ImagePath"];
        public  static string FilePath => Config["FilePath"];
        public  static string LogPath => Config["LogPath"];
        public  static string ENV => Config["Environment"];
    }
}
