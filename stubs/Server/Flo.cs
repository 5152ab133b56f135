// Part of the stand-in servers: the venue's restaurant server ("Flo"): the theme plist, the device's current menu, its
// categories, sub-categories, foods, modifier collections, menu items, carousel and upsells, the e-mail receipt form and
// the blank images they name, from data/menu.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        const string RefData = "/galrorel-web-service/services/refData";

        /// <summary>The receipts the e-mail form was asked to send: the address and the check.</summary>
        public readonly List<KeyValuePair<string, string>> Receipts = new List<KeyValuePair<string, string>>();

        void RouteFlo()
        {
            Route("/restaurant/plist/uid/{serial}/file/theme.plist", c => Plist());
            Route(RefData + "/getCurrentMenu/{serial}", c => CurrentMenu(c.Str("serial")));
            Route(RefData + "/getTopLevelCategories/{menuId}", c => new { data = c.Str("menuId") == (string)Menu()["menu"]["id"] ? Categories(null, null) : new JObject[0] });
            Route(RefData + "/getTopLevelCategoriesByVenue/{venue}", c => new { data = Categories(c.Str("venue"), null) });
            Route(RefData + "/getSubCategories/{categoryId}/{serial}", c => new { categories = Categories(null, c.Str("categoryId")) });
            Route(RefData + "/getMenuItemsByCategory/{categoryId}/{serial}/{venue}", c => Foods(MenuItems().Where(i => (string)i["categoryId"] == c.Str("categoryId"))));
            Route(RefData + "/getModifierCollection/{itemId}", c => Modifiers(MenuItem(c.Str("itemId"))));
            Route(RefData + "/menuItem/{itemId}", c => MenuItemResponse(c.Str("itemId")));
            Route(RefData + "/getLastUpsells/{serial}", c => Foods(Listed("lastUpsells")));
            Route("/galrorel-web-service/services/dw/requestUpsellsByIdCat/{lastItemId}/{cart}/{categoryId}", c => Upsells(c));
            Route("/api/category/carouselNative", c => new { success = true, data = Listed("carousel").Select((i, n) => Featured(i, n)).ToArray() });
            Route("/display/emailReceiptForm/UID/{serial}/check_id/{checkId}/LANG/eng", c =>
            {
                Receipts.Add(new KeyValuePair<string, string>(c.Required("email"), c.Str("checkId")));
                return new { success = true };
            });
            Route("/images/{folder}/{file}", c => BlankImage);
        }

        JObject Menu() { return (JObject)Data("menu.json"); }

        IEnumerable<JObject> MenuItems() { return Menu()["items"].Cast<JObject>(); }

        /// <summary>A menu item by its id or its code (the platform's item id of a prize or credits), or null.</summary>
        JObject MenuItem(string idOrCode)
        {
            return MenuItems().FirstOrDefault(i => (string)i["id"] == idOrCode || (string)i["code"] == idOrCode);
        }

        IEnumerable<JObject> Listed(string list) { return Menu()[list].Select(id => MenuItem((string)id)); }

        string Plist()
        {
            JToken theme = Menu()["theme"];
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">\n<dict>\n"
                + "\t<key>venue_name</key>\n\t<string>" + Menu()["venue"] + "</string>\n"
                + "\t<key>logo_image</key>\n\t<string>" + theme["logo"] + "</string>\n"
                + "\t<key>map_image</key>\n\t<string>" + theme["map"] + "</string>\n</dict>\n</plist>\n";
        }

        /// <summary>The menu of the venue's device; a device the venue does not know has none (id -1).</summary>
        object CurrentMenu(string serial)
        {
            JToken menu = Menu()["menu"];
            return menu["devices"].Any(d => (string)d == serial) ? new { id = (int)menu["id"], name = (string)menu["name"] } : new { id = -1, name = "" };
        }

        /// <summary>The top-level categories of the venue (or of another venue), or the sub-categories of a parent.</summary>
        JObject[] Categories(string venue, string parent)
        {
            return Menu()["categories"].Cast<JObject>()
                .Where(c => (string)c["parent"] == parent && (parent != null || (string)c["venue"] == venue))
                .Select(c => new JObject(c.Properties().Where(p => p.Name != "parent" && p.Name != "venue"))).ToArray();
        }

        /// <summary>A menu item as the client's Food reads it, its images under images/menu.</summary>
        static JObject Food(JObject item)
        {
            float price = (float)item["price"];
            string image = "images/menu/item-" + item["id"];
            return new JObject
            {
                ["id"] = item["id"], ["menuId"] = item["id"], ["categoryId"] = item["categoryId"] ?? 0, ["sortOrder"] = item["sortOrder"] ?? 0,
                ["name"] = item["name"], ["title"] = item["name"], ["description"] = item["description"],
                ["price"] = price, ["displayPrice"] = price, ["basePrice"] = price,
                ["imageUrl"] = image + ".png", ["detailImage"] = image + "-detail.png", ["detailImageLandscape"] = image + "-landscape.png",
                ["modifierCollectionId"] = item["modifiers"] ?? 0, ["nonTippable"] = item["nonTippable"] ?? false
            };
        }

        static object Foods(IEnumerable<JObject> items) { return new { success = true, menuItems = items.Select(Food).ToArray() }; }

        /// <summary>A featured food: the client builds its image from the media id and takes its detail images as given, as
        /// full URLs.</summary>
        JObject Featured(JObject item, int order)
        {
            JObject food = Food(item);
            foreach (string key in new[] { "detailImage", "detailImageLandscape" }) food[key] = Url + "/" + food[key];
            food["mediaId"] = item["id"];
            food["sortOrder"] = order + 1;
            return food;
        }

        object MenuItemResponse(string idOrCode)
        {
            JObject item = MenuItem(idOrCode);
            if (item == null) return new { success = false, active = false };
            JObject food = Food(item);
            food["success"] = true;
            food["active"] = true;
            return food;
        }

        /// <summary>The item's modifier collection: groups whose options are foods; id 0 when it has none.</summary>
        object Modifiers(JObject item)
        {
            JObject collection = item == null ? null : Menu()["modifiers"].Cast<JObject>().FirstOrDefault(m => (int)m["id"] == ((int?)item["modifiers"] ?? 0));
            if (collection == null) return new { id = 0, menuItemId = 0 };
            return new
            {
                id = (int)collection["id"],
                menuItemId = (int)item["id"],
                groups = collection["groups"].Select(g => new
                {
                    name = (string)g["name"],
                    sortOrder = (int)g["sortOrder"],
                    selectionType = (string)g["selectionType"],
                    selectionMinimum = (int)g["selectionMinimum"],
                    selectionMaximum = (int)g["selectionMaximum"],
                    modifiersMenuItems = new[] { new { menuItems = g["options"].Select((o, n) => new { id = (int)o["id"], name = (string)o["name"], price = (float)o["price"], sortOrder = n + 1, selectedByDefault = (bool?)o["selectedByDefault"] ?? false }).ToArray() } }
                }).ToArray()
            };
        }

        /// <summary>The venue's suggestions that are neither in the cart nor of the category just ordered from.</summary>
        object Upsells(Call c)
        {
            string[] cart = c.Str("cart").Split(',');
            var upsells = Listed("upsells").Where(i => !cart.Contains((string)i["id"]) && (string)i["categoryId"] != c.Str("categoryId")).Take(3);
            return new { success = true, upsells = upsells.Select(Food).ToArray() };
        }
    }
}
