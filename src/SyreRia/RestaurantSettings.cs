/*
 * Pulls image paths out of a settings text made of key and string element pairs and joins each
 * path onto the assets URL given at construction. LogoUrl and TerminalMapImageUrl run the same
 * search for different keys. Each returns an empty string when its key, or a closing string tag
 * after it, is missing.
 */
using System;

namespace SyreRia
{
    public class RestaurantSettings
    {
        private string settings;
        private string assetsUrl;
        
        public RestaurantSettings(string assetsUrl, string settings)
        {
            this.assetsUrl = assetsUrl;
            this.settings = settings;
        }

        public string LogoUrl
        {
            get
            {
                string logoNode = "<key>logo_image</key>", endNode = "</string>", startNode = "<string>";

                int pos = settings.IndexOf(logoNode);
                if (pos == -1)
                {
                    return string.Empty;
                }
                string logoPart = settings.Substring(pos);
                // Confirms that some closing string tag follows the key before any slicing.
                pos = logoPart.IndexOf(endNode);
                if (pos == -1)
                {
                    return string.Empty;   
                }
                logoPart = logoPart.Substring(logoNode.Length).Trim();
                pos = logoPart.IndexOf(endNode);
                if (pos == -1)
                {
                    return string.Empty;   
                }
                // After the key text is cut off and leading whitespace trimmed, the value must
                // begin with <string>. For <key>logo_image</key>\n<string>img/logo.png</string>,
                // pos is 20 and Substring(8, 12) gives img/logo.png, which is then appended to
                // assetsUrl.
                logoPart = logoPart.Substring(startNode.Length, pos - startNode.Length);

                return assetsUrl + logoPart;
            }
        }

        public string TerminalMapImageUrl
        {
            get
            {
                string mapNode = "<key>map_image</key>", endNode = "</string>", startNode = "<string>";

                int pos = settings.IndexOf(mapNode);
                if (pos == -1)
                {
                    return string.Empty;
                }
                string mapPart = settings.Substring(pos);
                pos = mapPart.IndexOf(endNode);
                if (pos == -1)
                {
                    return string.Empty;   
                }
                mapPart = mapPart.Substring(mapNode.Length).Trim();
                pos = mapPart.IndexOf(endNode);
                if (pos == -1)
                {
                    return string.Empty;   
                }
                // Slices the same way as LogoUrl, so a map value must also follow its key directly
                // inside a string element.
                mapPart = mapPart.Substring(startNode.Length, pos - startNode.Length);

                return assetsUrl + mapPart;
            }
        }
    }
}
