/*
 * Shows a dialog with a title, message and button label, and acts on its button press according to
 * a stored action string. A caller instantiates the prefab and calls setPopUp right away, so the
 * text and action are in place before Start plays the opening sound. PopUpAction compares the
 * action against a chain of exact, case-sensitive strings. Each branch updates PlayerPrefs keys or
 * calls the GameController, GunStore or GamePlayController found in the scene, then destroys the
 * dialog. A branch may instead reuse the same dialog by calling setPopUp again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour
{
    public Text title;
    public Text msg;
    public Text buttonText;
    /// <summary>
    /// Selects the PopUpAction branch. It must be set before the button is pressed, because
    /// PopUpAction calls Equals on it.
    /// </summary>
    public string action;
    public AudioClip clicked;
    public AudioClip popupSound;

    void Start()
    {
        Sound(popupSound);
    }

    /// <summary>
    /// Sound plays only when the "Sounds" preference is exactly "True", so a missing key leaves
    /// sound off. It needs an AudioSource on this same GameObject.
    /// </summary>
    void Sound(AudioClip aud)
    {
        if(PlayerPrefs.GetString("Sounds").Equals("True"))
            gameObject.GetComponent<AudioSource>().PlayOneShot(aud);
    }

    /// <summary>
    /// Can be called again on a live dialog to replace its text and action in place, as the
    /// energyPurchase branch does.
    /// </summary>
    public void setPopUp(string label, string des, string btnText, string act)
    {
        action = act;
        title.text = label;
        msg.text = des;
        buttonText.text = btnText;
    }
    public void PopUpAction()
    {
        Sound(clicked);
        if (action.Equals("quit"))
        {
            // Stores the current time as the string form of DateTime.ToBinary, which
            // DateTime.FromBinary can read back after parsing the long.
            PlayerPrefs.SetString("NowDate", DateTime.Now.ToBinary().ToString());
            closePopUp();
            Application.Quit();
        }
        else if (action.Equals("review"))
        {
            PlayerPrefs.SetString("Review", "Done");
            // Opens the Play Store listing for this app's bundle identifier.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
            closePopUp();
        }
        else if (action.Equals("RewardedVideo"))
        { 
            closePopUp();
        }
        else if (action.Equals("energyLowForPlay"))
        {
            closePopUp();
        }
        else if(action.Equals("hint"))
        {
            PlayerPrefs.SetString("Hint", "Done");
            closePopUp();
        }
        else if (action.Equals("sens"))
        {
            // Unpauses gameplay before the dialog goes away.
            GameObject.FindObjectOfType<GamePlayController>().setPauseStatus(false);
            closePopUp();
        }
        else if (action.Equals("ok"))
        {
            closePopUp();
        }
        else if (action.Equals("energyPurchase"))
        {
            // Checks cash and energy only and changes neither. With total_cash 150 and curr_energy
            // 10, the dialog becomes an "Energy FULL" notice with action "ok" and stays open. With
            // energy 9 it closes. With cash 99 nothing happens here, and the final check closes
            // it.
            if(PlayerPrefs.GetInt("total_cash") >= 100)
            { 
                if(PlayerPrefs.GetInt("curr_energy") >= 10 )
                {
                    setPopUp("Energy FULL", "Enjoy your hunt!", "OK", "ok");
                }
                else
                    closePopUp();
            }
        }
        // gold
        else if (action.Equals("nogold"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GameStore");
            closePopUp();
        }
        else if (action.Equals("addreward"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(100);
            closePopUp();
        }
        else if (action.Equals("nocash"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GameStore");
            closePopUp();
        }

        // seasons
        else if (action.Equals("purchaseSeasonAutumn"))
        {
            // Unlocking a season costs 200 gold. For example, 200 gold unlocks it and leaves 0,
            // while 199 gold opens the no-gold dialog instead.
            if (PlayerPrefs.GetInt("total_gold") >= 200)
            {
                // Calling GetComponent<GameController> on a GameController returns a
                // GameController on the same GameObject, so this spends gold the same way as the
                // snow branch.
                GameObject.FindObjectOfType<GameController>().GetComponent<GameController>().UpdateGold(-200);
                PlayerPrefs.SetString("autumn", "unlocked");  
                closePopUp();
            }               
            else
            {
                // Creates a fresh dialog from the controller's popup prefab. The prefab must carry
                // a GenericPopUp for the next line to work.
                GameObject popup_nogold = (GameObject)Instantiate(GameObject.FindObjectOfType<GameController>().popup);
                popup_nogold.GetComponent<GenericPopUp>().setPopUp("Not Enough Gold", "Do you want to purchase Gold packs?", "YES", "nogold");
                // Passing false keeps the new dialog's local layout when it is placed under the
                // controller's object.
                popup_nogold.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
                closePopUp();
            }
                                      
        }
        else if (action.Equals("purchaseSeasonSnow"))
        {
            if (PlayerPrefs.GetInt("total_gold") >= 200)
            {
                GameObject.FindObjectOfType<GameController>().UpdateGold(-200);
                PlayerPrefs.SetString("snow", "unlocked");
                closePopUp();
            }
            else
            {
                GameObject popup_nogold = (GameObject)Instantiate(GameObject.FindObjectOfType<GameController>().popup);
                popup_nogold.GetComponent<GenericPopUp>().setPopUp("Not Enough Gold", "Do you want to purchase Gold packs?", "YES", "nogold");
                popup_nogold.transform.SetParent(GameObject.FindObjectOfType<GameController>().gameObject.transform, false);
                closePopUp();
            }
                
        }
        else if (action.Equals("addcash200"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(200);
            // Each cash reward credits its amount and then sets "Login" to "NotDone".
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();            
        }
        else if (action.Equals("addcash400"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(400);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }
        else if (action.Equals("addcash600"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(600);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }
        else if (action.Equals("addcash800"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(800);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }
        else if (action.Equals("addcash1000"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(1000);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }
        else if (action.Equals("addcash1200"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(1200);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }
        else if (action.Equals("addcash1400"))
        {
            GameObject.FindObjectOfType<GameController>().UpdateCash(1400);
            PlayerPrefs.SetString("Login", "NotDone");
            closePopUp();
        }


        // guns
        else if (action.Equals("M1911"))
        {
            // The action string itself is the gun name passed to the store, spaces included (for
            // example "MK 11"). The menu opens first because FindObjectOfType skips inactive
            // objects, so a hidden GunStore would not be found.
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }
        else if (action.Equals("MP5"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }
        else if (action.Equals("M4"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }
        else if (action.Equals("Shotgun"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }
        else if (action.Equals("MK 11"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }
        else if (action.Equals("M4A 1"))
        {
            GameObject.FindObjectOfType<GameController>().OpenMenu("GunStore");
            GameObject.FindObjectOfType<GunStore>().openGunName(action);
            closePopUp();
        }

        // popup for policy -> agree
        else if (action.Equals("PolicyYes"))
        {
            // Agreement is stored as the float 1 under "PolicyAgreed".
            PlayerPrefs.SetFloat("PolicyAgreed",1);
            closePopUp();
        }



        if (action.Equals("ok"))
        {

        }
        else if (action.Equals("PolicyYes"))
        {
            PlayerPrefs.SetFloat("PolicyAgreed", 1);
        }
            // Every action but "ok" reaches this call, even ones that already closed the dialog, so
            // a dialog that a branch has just set up to stay (action now "ok") stays open. Destroy
            // takes effect at the end of the frame.
            if (!action.Equals("ok"))
                closePopUp();
    }

    /// <summary>
    /// Destroys the whole dialog object, not just this component.
    /// </summary>
    public void closePopUp()
    {
        Destroy(this.gameObject);
    }

  
}
