/*
 * Draws the swing counter as a row of dots with star markers and enforces the swing limit. Start
 * loads the thresholds for the current mode and draws once. After that, prepareUpdate redraws only
 * after a controller signal followed by a ball signal. Each redraw destroys and recreates the dots
 * for a window of at most ten swing numbers. It also schedules a delayed check that fails the
 * level in exploration, or ends it in tournament, once the limit is passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISwingMeterScript : MonoBehaviour {

    public GameObject dotPrefab;

    public Sprite leftSide;
    public Sprite background;
    public Sprite rightSide;

    public Sprite dotGreen;
    public Sprite dotWhite;
    public Sprite dotBlack;

    public Sprite oneStarYellow;
    public Sprite oneStarBlack;
    public Sprite twoStarsYellow;
    public Sprite twoStarsBlack;
    public Sprite threeStarsYellow;
    public Sprite threeStarsBlack;
    public Sprite bonus;

    private int currentSwing = 0;

    private bool updateFromController = false;
    private bool updateFromBall = false;

    private controllerScript cs;
    private Transform swingsText;

    /// <summary>
    /// Swing thresholds: oneStar is the limit shown after the slash, and the others mark where star
    /// markers go; Start overwrites these defaults.
    /// </summary>
    private int oneStar = 10;
    private int twoStars = 6;
    private int threeStars = 3;
    private int bonusStar = 5;
	
    private void Start()
    {
        cs = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();

        if (cs.currentMode == GameMode.gamemode.EXPLORATION)
        {
            oneStar = cs.swingsOneStar;
            twoStars = cs.swingsTwoStars;
            threeStars = cs.swingsThreeStars;
            bonusStar = cs.swingsBonus;
        }
        else if (cs.currentMode == GameMode.gamemode.TOURNAMENT)
        {
            oneStar = cs.swingsOneStar;
            // In tournament the 99s keep the two- and three-star markers out of the window for any
            // limit below 99, and a zero bonus hides the bonus star.
            twoStars = 99;
            threeStars = 99;
            bonusStar = 0;
        }

        swingsText = transform.Find("swings");
        updateSwingMeter();
    }
	
	// Update is called once per frame
	private void Update () {
        if (currentSwing == oneStar)
        {
            Vector3 scale = swingsText.GetComponent<RectTransform>().localScale;
            // Pulses the text scale between 0.82 and 1.18 while the current swing is the last one
            // allowed.
            scale.x = Mathf.Sin(Time.time * 3) * 0.18f + 1;
            scale.y = Mathf.Sin(Time.time * 3) * 0.18f + 1;
            swingsText.GetComponent<RectTransform>().localScale = scale;
        }
	}

    public void prepareUpdate(string type)
    {
        if (type == "controller")
        {
            updateFromController = true;
        }

        // A ball signal counts only after a controller signal; one that arrives first is dropped.
        if (type == "ball" && updateFromController)
        {
            updateFromBall = true;
        }

        if (updateFromBall && updateFromController)
        {
            updateSwingMeter();
            updateFromController = false;
            updateFromBall = false;
        }
    }

    public void updateSwingMeter()
    {        
        // The coroutine runs up to its first wait at once, so when it resumes 0.1 s later it
        // already sees the currentSwing set below.
        StartCoroutine(checkSwingsExceeded());

        // Shows the swing about to be taken: with cs.swings at 0 the meter reads 1.
        currentSwing = cs.swings + 1;

        foreach (Transform child in transform.Find("dots").transform)
        {
            Destroy(child.gameObject);
        }

        // show current swings
        swingsText.GetComponent<Text>().text = currentSwing + "/" + oneStar;
        if (currentSwing == oneStar)
        {
            swingsText.GetComponent<Text>().color = new Color(1, 0, 0, 1);
        }

        // Picks the visible window [from, to) and the offset that shifts swing numbers onto slots
        // 1 to 10. For oneStar 20 and swing 8 this gives offset 3, from 4, to 14. Near the end the
        // window pins to the last ten: oneStar 15 and swing 12 give from 6, to 16, offset 5. A
        // limit of ten or less shows every swing from 1.
        int offset = currentSwing - 5;
        if (currentSwing < 5)
        {
            offset = 0;
        }

        int from = offset + 1;
        if (from + 10 > oneStar)
        {
            from = oneStar - 10;
        }

        int to = oneStar > 10 ? from + 10 : oneStar;
        if (to > oneStar)
        {
            to = oneStar;
        }

        if (currentSwing >= oneStar - 5)
        {
            from = oneStar - 9;
            to = oneStar + 1;
            offset = oneStar - 10;
        }

        if (oneStar <= 10)
        {
            from = 1;
            to = oneStar + 1;
            offset = 0;
        }

        // add the particular dots
        for (int i = from; i < to; i++)
        {
            if (currentSwing < i)
            {
                addDot(i, "white", offset);
            }

            if (currentSwing == i)
            {
                addDot(i, "green", offset);
            }

            if (currentSwing > i)
            {
                addDot(i, "black", offset);
            }
        }

        // Star markers are extra dots laid over the regular dot at their swing number, and each is
        // drawn only when that number falls inside the window.
        if (oneStar >= from && oneStar < to)
        {
            addDot(oneStar, "oneStar", offset, true);
        }

        if (twoStars >= from && twoStars < to)
        {
            addDot(twoStars, "twoStars", offset, true);
        }

        if (threeStars >= from && threeStars < to)
        {
            addDot(threeStars, "threeStars", offset, true);
        }

        // update width of the dots objects
        int dotson = oneStar <= 10 ? oneStar : 10;
        transform.Find("dots").GetComponent<RectTransform>().sizeDelta = new Vector2(dotson * 69 + 20, 53);
        transform.Find("dotsEnd").GetComponent<RectTransform>().position = new Vector2(dotson * 69 + 148 + 12, transform.Find("dots").GetComponent<RectTransform>().position.y);

        // update visibility of the background offset
        transform.Find("offsetLeft").gameObject.SetActive(offset > 0);
        if (offset > 0)
        {
            transform.Find("offsetRight").GetComponent<RectTransform>().position = new Vector2(transform.Find("offsetRight").GetComponent<RectTransform>().position.x, transform.Find("offsetRight").GetComponent<RectTransform>().position.y);
        }

        // The right continuation shows on a long meter while more than five swings remain beyond
        // the current one.
        transform.Find("offsetRight").gameObject.SetActive(oneStar > 10 && oneStar > currentSwing + 5);
        if (oneStar > 10 && oneStar > currentSwing + 5)
        {
            transform.Find("offsetRight").GetComponent<RectTransform>().position = new Vector2(dotson * 69 + 148 + 4, transform.Find("dots").GetComponent<RectTransform>().position.y + 2);
        }

        // update position of the bonus star
        transform.Find("bonusStar").gameObject.SetActive(false);
        // The bonus star uses the same slot spacing as the dots, shifted by offset.
        if (bonusStar > 0 && bonusStar >= from && bonusStar < to)
        {
            transform.Find("bonusStar").gameObject.SetActive(true);
            transform.Find("bonusStar").GetComponent<RectTransform>().position = new Vector2((bonusStar - offset) * 69 - 65 + 148, transform.Find("bonusStar").GetComponent<RectTransform>().position.y);
        }
    }
    
    /// <summary>
    /// Creates one dot under "dots" at slot num minus offset. "white" and unknown types keep the
    /// prefab's own sprite, while star types get a wider size and a 4-unit shift.
    /// </summary>
    private void addDot(int num, string type, int offset, bool star = false)
    {
        num -= offset;
        GameObject dotInstance = Instantiate(dotPrefab);
        dotInstance.transform.SetParent(transform.Find("dots"));
        Vector2 dotsPosition = transform.Find("dots").GetComponent<RectTransform>().position;
        dotInstance.GetComponent<RectTransform>().position = new Vector2(num * 69 - 65 + 148, dotsPosition.y + 2);

        if (type == "green")
        {
            dotInstance.GetComponent<Image>().sprite = dotGreen;
        }

        if (type == "black")
        {
            dotInstance.GetComponent<Image>().sprite = dotBlack;
        }

        if (star)
        {
            dotInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(59, 20);
            dotInstance.GetComponent<RectTransform>().position = new Vector2(num * 69 - 65 + 148 + 4, dotsPosition.y + 2);
        }

        if (type == "oneStar")
        {
            dotInstance.GetComponent<Image>().sprite = oneStarYellow;
        }

        if (type == "twoStars")
        {
            // A threshold marker stays yellow while the current swing is below it and turns black
            // once it is reached.
            dotInstance.GetComponent<Image>().sprite = currentSwing < twoStars ? twoStarsYellow : twoStarsBlack;
        }

        if (type == "threeStars")
        {
            dotInstance.GetComponent<Image>().sprite = currentSwing < threeStars ? threeStarsYellow : threeStarsBlack;
        }
    }

    IEnumerator checkSwingsExceeded()
    {
        yield return new WaitForSeconds(0.1f);

        // In exploration, passing the limit with no level switch under way plays the fail sound,
        // stops the ball and reloads the level after one second.
        if (cs.currentMode == GameMode.gamemode.EXPLORATION)
        {
            if (currentSwing > oneStar && !GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().levelSwitchInProgress)
            {
                controllerScript csInstance = GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>();

                csInstance.soundScript.play("levelfailed", 1f);

                StartCoroutine(delayReloadLevel(csInstance));
                GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().deactivateBall(false);
            }
            else if (GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().levelSwitchInProgress)
            {
                // During a level switch the text shows the swings actually used, one less than
                // currentSwing.
                swingsText.GetComponent<Text>().text = (currentSwing - 1) + "/" + oneStar;
            }
        }
        else if (cs.currentMode == GameMode.gamemode.TOURNAMENT)
        {
            if (currentSwing > oneStar && !GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().levelSwitchInProgress)
            {
                // In tournament the level is completed instead, with the swing count forced to two
                // over the limit; a limit of 10 records 12.
                cs.swings = oneStar + 2;
                cs.completeLevel();
                GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().deactivateBall(false);
                swingsText.GetComponent<Text>().text = (oneStar + 2) + "/" + oneStar;
            }
            else if (GameObject.FindGameObjectWithTag("Player").GetComponent<ballScript>().levelSwitchInProgress)
            {
                swingsText.GetComponent<Text>().text = (currentSwing - 1) + "/" + oneStar;
            }
        }
    }

    private IEnumerator delayReloadLevel(controllerScript cs)
    {
        yield return new WaitForSeconds(1.0f);
        cs.reloadLevel();
    }
}
