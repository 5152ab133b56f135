/*
 * Shows a settings popup where an operator picks a URL config and a terminal from dropdowns, sets
 * the idle, food and demo toggles, and gets the result back through a Handler. Initialize must run
 * first. It stores the config array and builds terminalsList in the same order as the dropdown
 * options, so dropdown positions can later index straight back into them. It also fills read-only
 * texts from GALROREL.I and, when a ConfigInfo is given, preselects the controls from it. Submit
 * goes through only when the typed password equals the one passed to Initialize; both buttons end
 * in resolve, which calls the handler and hides the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia
{
    public class ConfigChangePopup : AbstractPopup
    {
        /// <summary>
        /// Receives the outcome; save and info carry meaning only for Success, while Close passes
        /// false and null.
        /// </summary>
        public delegate void Handler(Result result, bool save, ConfigInfo info);

        public enum Result
        {
            Success,
            Close
        }

        [SerializeField] Text deviceSerialText;
        [SerializeField] Text terminalNameText;
        [SerializeField] Text venueNameText;
        [SerializeField] Text venueIdText;
        [SerializeField] Text tableNumberText;
        [SerializeField] Text clientVersionText;
        [SerializeField] InputField passwordInputField;
        [SerializeField] Dropdown terminalDropDown;
        [SerializeField] Dropdown configDropDown;
        [SerializeField] Toggle saveToggle;
        [SerializeField] Toggle idleDisableToggle;
        [SerializeField] Toggle foodDisableToggle;
        [SerializeField] Toggle isDemoToggle;
        [SerializeField] Button closeButton;
        [SerializeField] Button submitButton;

        Handler handler;
        string password;
        /// <summary>
        /// Kept so a dropdown index can be turned back into the chosen UrlConfig; its order matches
        /// the configDropDown options.
        /// </summary>
        Config.UrlConfig[] configs;
        /// <summary>
        /// Terminal keys in the order they were added to terminalDropDown, so terminalsList[i] is
        /// the key behind option i.
        /// </summary>
        System.Collections.Generic.List<string> terminalsList;

        public void Initialize(Config.UrlConfig[] configs, System.Collections.Generic.Dictionary<string, string> terminals, string password, string clientVersion, ConfigInfo info = null, Handler handler = null)
        {
            this.handler = handler;
            this.configs = configs;
            this.password = password;
            this.terminalsList = new System.Collections.Generic.List<string>();
              // In the editor the expected password is prefilled, so submit passes the check
              // without typing it.
              if(Application.isEditor)
            {
                passwordInputField.text = password;
            }
            clientVersionText.text = clientVersion;

            System.Collections.Generic.List<string> configsStrings = new System.Collections.Generic.List<string>();
            foreach(var item in configs)
            {
                configsStrings.Add(item.ToString());
            }

            // AddOptions appends in array order, which initUi and onSubmitButtonClicked rely on
            // when mapping positions back to configs.
            configDropDown.AddOptions(configsStrings);
            configDropDown.RefreshShownValue();

            System.Collections.Generic.List<string> terminalsStrings = new System.Collections.Generic.List<string>();
            foreach(var item in terminals.Keys)
            {
                terminalsList.Add(item);
                // The option shows key and value, e.g. key "T1" with value "Bar" gives "T1 - Bar",
                // while terminalsList stores only "T1".
                terminalsStrings.Add(item + " - " + terminals[item]);
            }
            terminalDropDown.AddOptions(terminalsStrings);
            terminalDropDown.RefreshShownValue();

            initFloInfo();
            if(info != null) initUi(info);
        }

        void initFloInfo()
        {
            // Each block fills its texts only when the data is present; otherwise the texts keep
            // what the prefab holds.
            if (GALROREL.I.Platform.AppInfo != null && GALROREL.I.Platform.AppInfo.DeviceSerial != null)
            {
                deviceSerialText.text = GALROREL.I.Platform.AppInfo.DeviceSerial.ToString();
            }
            if (GALROREL.I.Flo.Info != null)
            {
                terminalNameText.text = GALROREL.I.Flo.Info.TerminalName.ToString();
                venueNameText.text = GALROREL.I.Flo.Info.VenueName.ToString();
                venueIdText.text = GALROREL.I.Flo.Info.VenueId.ToString();
                tableNumberText.text = GALROREL.I.Flo.Info.TableNumber.ToString();
            }
        }

        void initUi(ConfigInfo info)
        {
            var configsList = new System.Collections.Generic.List<Config.UrlConfig>(configs);

            // Uses == on UrlConfig, which is reference equality unless that type overloads it;
            // with no match the dropdown keeps its current value.
            int index = configsList.FindIndex(config => config == info.UrlConfig);
            if(index != -1)
            configDropDown.value = index;


            // Compares by terminal key string; an unknown TerminalName leaves the dropdown
            // unchanged.
            index = terminalsList.FindIndex(terminal => terminal == info.TerminalName);
            if(index != -1)
             terminalDropDown.value = index;    
            
            foodDisableToggle.isOn = info.FoodsDisabled;
            idleDisableToggle.isOn = info.IdleDisable;
            isDemoToggle.isOn = info.IsDemo;
            // Save is switched on whenever existing info is loaded.
            saveToggle.isOn = true;
        }

        bool validatePassword()
        {
            var pass = passwordInputField.text;
            // An empty entry never passes, even if the stored password is also empty.
            if(!string.IsNullOrEmpty(pass) && pass == this.password)
                return true;
            return false;
        }

        void onCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        void onSubmitButtonClicked()
        {
            // On a wrong password the method just returns, so the popup stays open and no message
            // is shown.
            if(!validatePassword())
                return;

            var info = new ConfigInfo();
            // Dropdown positions index into the lists built in Initialize, which is why their
            // order must stay in step with the options.
            info.TerminalName = terminalsList[terminalDropDown.value];
            info.UrlConfig = configs[configDropDown.value];
            info.IdleDisable = idleDisableToggle.isOn;
            info.FoodsDisabled = foodDisableToggle.isOn;
            info.IsDemo = isDemoToggle.isOn;

            resolve(Result.Success, saveToggle.isOn, info);
        }

        void resolve(Result result, bool save = false, ConfigInfo info = null)
        {
            if (handler != null)
            {
                handler(result, save, info);
            }
            Hide();
        }

        protected override void Start()
        {
            // Listeners are added in Start, so clicks are handled only after the object has
            // started.
            closeButton .onClick.AddListener(onCloseButtonClicked);
            submitButton.onClick.AddListener(onSubmitButtonClicked);
     
        }
    }
}
