/*
 * Lets the player dress a character preview with parts unlocked by achievements, then save the
 * choice. Start caches the preview's sprite renderers. It then locks or fills each numbered part
 * button according to whether its achievement is earned. A button click copies that button's part
 * sprite onto the preview and records the sprite name for that slot. Saving hands the three
 * recorded names to the controller's data object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIPlayerAppearanceScript : MonoBehaviour {

    private Transform playerModel;
    private SpriteRenderer head;
    private SpriteRenderer bodyUpper;
    private SpriteRenderer body;
    private SpriteRenderer bat;

    /// <summary>
    /// Sprite names of the chosen parts; a slot not picked this session is saved as an empty
    /// string.
    /// </summary>
    private string playerModelHead = string.Empty;
    private string playerModelBody = string.Empty;
    private string playerModelBat = string.Empty;

    public Sprite locked;

	// Use this for initialization
	void Start () {
        playerModel = transform.Find("PlayerModel");
        // Head, upper body and bat sit under PlayerActivePart, while the lower body is a direct
        // child of PlayerModel.
        head = playerModel.Find("PlayerActivePart").Find("PlayerHead").GetComponent<SpriteRenderer>();
        bodyUpper = playerModel.Find("PlayerActivePart").Find("PlayerBodyUpper").GetComponent<SpriteRenderer>();
        body = playerModel.Find("PlayerBody").GetComponent<SpriteRenderer>();
        bat = playerModel.Find("PlayerActivePart").Find("PlayerBat").GetComponent<SpriteRenderer>();

        lockAchievements();
	}

    private void lockAchievements()
    {
        // Buttons are named UIPlayerAppearanceButton1 up to the achievement count, so one such
        // child must exist for each achievement.
        for (int i = 1; i <= Achievements.achievements.Count; i++)
        {
            Transform toLock = transform.Find("UIPlayerAppearanceButton" + (i));
            int achievementID = toLock.GetComponent<UIPlayerAppearanceButtonScript>().id;

            if (!Achievements.checkAchievementByID(achievementID))
            {
                toLock.GetComponent<Image>().sprite = locked;
                // GetComponentsInChildren also returns the button's own Image, so that one is
                // switched back on below, leaving only the locked sprite visible.
                foreach (Image img in toLock.GetComponentsInChildren<Image>())
                {
                    img.enabled = false;
                }
                toLock.GetComponent<Image>().enabled = true;
                toLock.GetComponent<Button>().interactable = false;
            }
            else
            {
                Achievement achievement = Achievements.getAchievement(achievementID);
                toLock.Find("PartImage").GetComponent<Image>().sprite = BodyParts.Part(achievement.filename);
                if (achievement.bodypart == "Body")
                {
                    // For body parts the second image gets the upper-body sprite, named by
                    // replacing every "Body" in the file name with "BodyUpper"; for example
                    // "Body2" becomes "BodyUpper2".
                    toLock.Find("PartImage2").GetComponent<Image>().sprite = BodyParts.Part(achievement.filename.Replace("Body", "BodyUpper")); //DIRTY HACK
                }
                else if (toLock.Find("PartImage2") != null)
                {
                    toLock.Find("PartImage2").GetComponent<Image>().sprite = null;
                }
            }
        }
    }
	
    public void buttonPlayerAppearance(string part)
    {
        string objectname = EventSystem.current.currentSelectedGameObject.name;

        // Only the text before the first dash picks the slot, so "head-3" acts as "head"; any
        // other prefix changes nothing.
        switch (part.Split('-')[0])
        {
            case "head":
                head.sprite = transform.Find(objectname).Find("PartImage").GetComponent<Image>().sprite;
                playerModelHead = head.sprite.name;
                break;
            case "body":
                body.sprite = transform.Find(objectname).Find("PartImage").GetComponent<Image>().sprite;
                bodyUpper.sprite = transform.Find(objectname).Find("PartImage2").GetComponent<Image>().sprite;
                playerModelBody = body.sprite.name;
                break;
            case "bat":
                bat.sprite = transform.Find(objectname).Find("PartImage").GetComponent<Image>().sprite;
                playerModelBat = bat.sprite.name;
                break;
            default:
                break;
        }
    }

    public void buttonSavePlayerAppearance()
    {
        controllerScript cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();
        cs.data.savePlayerAppearance(playerModelHead, playerModelBody, playerModelBat);
    }
}
