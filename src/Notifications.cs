/*
 * Loads a language-specific JSON table of notifications from Resources and, when asked, opens the
 * content panel showing a named entry's text and its exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
    
public class Notifications : MonoBehaviour
    {
        public static Notifications instance;

        public GameObject contentPanel;
        public GameObject continueButton;
        public GameObject mainMenuButton;
        public GameObject board;


        public Text notificationText;
        public Image notificationImage;
        
    
        private JSONNode notification;


        public void Awake()
        {
            instance = this;

            // The language code comes from PlayerPrefs and defaults to "En", so the default
            // resource loaded is Notifications_En.
            TextAsset notItem = Resources.Load("Notifications_" + PlayerPrefs.GetString("language", "En")) as TextAsset;
            notification = JSON.Parse(notItem.text);
            

        }

        public static void OpenNotification(string notificationName)
        {

            instance.contentPanel.SetActive(true);
            instance.SetNotification(notificationName);

        }


        public void SetNotification(string notificationName)
        {

            notificationText.text = notification[notificationName]["NotificationText"].Value;
            // NotificationExitType chooses the button: "Continue" shows continueButton, "MainMenu"
            // shows mainMenuButton, and any other value shows neither. This method only ever
            // activates buttons, so one shown for an earlier notification stays visible unless
            // something else hides it.
            switch (notification[notificationName]["NotificationExitType"].Value)
            {

                case "Continue":
                    instance.continueButton.SetActive(true);
                    Debug.Log("continueButton active");
                    break;
                case "MainMenu":
                    instance.mainMenuButton.SetActive(true);
                    Debug.Log("MainMenuButton active");
                    break;
            }

        }


    }
