/*
 * Runs timed tutorial scenarios that drive an on-screen hand, a message box, a skip button and a
 * command filter on ObjectsManager. setupInfoObjects must run first: it finds and places the hand
 * and message children, makes the background transparent, and builds four scenarios plus the
 * counter that steps through them. After play or switchNextScenarioPart starts a scenario,
 * FixedUpdate advances a shared time counter on each physics step, and tryDoScenarioStep passes
 * every point whose time has come to doPoint, which maps its action name to a call. A
 * SetListenPlayer point arms a check on the player's position, and when the player crosses the
 * threshold checkCondition moves on to the next scenario. Nothing advances while the manager is
 * not Playing or while paused is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class InformationController : MonoBehaviour {

    /// <summary>
    /// setupInfoObjects replaces hand and message with the instances found among this object's
    /// children, so inspector values for these two are overwritten.
    /// </summary>
    public ObjectsManager man;
    public HandController hand;
    public MessageController message;

    Transform infoBackground;

    /// <summary>
    /// Shared y position that setupInfoObjects gives both the hand and the message.
    /// </summary>
    const float OBJECDS_Y = 45f;

    bool playScenario = false;

    InfoScenario scenario;

    /// <summary>
    /// Index of the next scenario point to check, so each step resumes where the previous one
    /// stopped instead of rescanning from zero.
    /// </summary>
    int lastIndex = 0;

    /// <summary>
    /// Seconds since the current scenario started, counted in fixed steps; play and stop reset it
    /// to zero.
    /// </summary>
    float infoCounter = 0f;

    List<InfoScenario> scenarios;

    /// <summary>
    /// Starts at -1 in prepareScenarioLines, so the first switchNextScenarioPart call plays
    /// scenario 0.
    /// </summary>
    int scenarioLinePosition;

    List<float> scenarioLine;

    /// <summary>
    /// Set by a SetListenPlayer point and cleared by checkCondition or DusmissListenPlayer; it is
    /// checked whether or not a scenario is playing.
    /// </summary>
    bool listenPlayer;

    public SkipButtonController skipButton;

    public bool paused = false;
	
	/// <summary>
	/// Both early returns also freeze the player check, so a threshold crossed while paused is only
	/// noticed when the player is still past it after resume.
	/// </summary>
	void FixedUpdate () {

        if (man.state != ObjectsManager.State.Playing)
        {
            return;
        }

        if (paused) {
            return;
        }

        // The player check runs before the playScenario test, so a scenario that has already ended
        // can still trigger the next one.
        if (listenPlayer)
        {
            if (listenX)
            {
                checkCondition(man.player.transform.position.x, XFromTo);
            }
            if (listenY)
            {
                checkCondition(man.player.transform.position.y, YFromTo);
            }

        }

        if (!playScenario) { 
            return;
        }

        // The counter is advanced before the step, so the first step sees one fixedDeltaTime
        // rather than zero and points at time 0 fire at once.
        infoCounter += Time.fixedDeltaTime;
        tryDoScenarioStep(infoCounter);

        // Ends the scenario at totalTime even if points remain; when tryDoScenarioStep has already
        // stopped it, infoCounter is 0 here and this check does nothing.
        if (infoCounter >= scenario.totalTime)
        {
            stop();
        }

	}

    /// <summary>
    /// Pausing also pauses the skip button, keeping the two in step; resume undoes both.
    /// </summary>
    public void pause() {
		skipButton.pause();
        paused = true;
    }

    public void resume()
    {
			skipButton.resume();
        paused = false;
    }

    /// <summary>
    /// listenX and listenY are only set to true in the shown code; DusmissListenPlayer clears
    /// listenPlayer alone.
    /// </summary>
    bool listenX = false;
    bool listenY = false;

    /// <summary>
    /// Each vector holds an open interval as (lower, upper), with ±1000 standing in for an
    /// unbounded side.
    /// </summary>
    Vector2 XFromTo = Vector2.zero;
    Vector2 YFromTo = Vector2.zero;

    /// <summary>
    /// Both bounds are strict. Example: YFromTo (-1000, -2.4) matches y = -2.5 but not y = -2.4.
    /// </summary>
    void checkCondition(float value, Vector2 ValueFromTo)
    {
        if (value > ValueFromTo.x && value < ValueFromTo.y)
        {
            // Switching before clearing listenPlayer means the new scenario starts in this same
            // FixedUpdate, and the step further down runs on it.
            switchNextScenarioPart();
            listenPlayer = false;
        }

    }

    /// <summary>
    /// Replaces whatever scenario was running and restarts it from its first point at time zero; an
    /// index outside the list makes the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public void play(int index)
    {
        scenario = scenarios[index];
        playScenario = true;
        lastIndex = 0;
        infoCounter = 0;
    }

    /// <summary>
    /// Only resets playback state; a hand or message already on screen stays, which is why
    /// scenarios 1 to 3 open with DismissHand and HideMessage points.
    /// </summary>
    public void stop()
    {
        playScenario = false;
        lastIndex = 0;
        infoCounter = 0;
    }


    /// <summary>
    /// Walks the points in list order and assumes they are sorted by atTime: the first point whose
    /// time has not come ends the walk, so any later point with an earlier time waits behind it.
    /// </summary>
    private void tryDoScenarioStep(float time)
    {
        int i;
        for (i = lastIndex; i <= scenario.points.Count; i++)
        {
            // Running past the last point stops the scenario in the same step, so the scenario can
            // end before totalTime. Example: scenario 3's last point is at 2.5 s, so it stops at
            // about 2.5 s rather than 3 s.
            if (i == scenario.points.Count)
            {
                stop();
                return;
            }

            ScenarioPoint point = scenario.points[i];

            if (point.atTime <= time)
            {
                doPoint(point);
            }
            else { break; }

        }

        // Not reached after the stop above, so lastIndex keeps the 0 that stop set.
        lastIndex = i;
    }

    /// <summary>
    /// Each action name is compared separately and exactly (case-sensitive); a name that matches
    /// none of them does nothing.
    /// </summary>
    private void doPoint(ScenarioPoint point)
    {

        if (point.actionName.Equals("ShowSkip"))
        {
			skipButton.gameObject.SetActive(true);
        }
        if (point.actionName.Equals("ShowMessage"))
        {
            message.showMessage(point.vectorInfo, point.line1, point.line2 );
        }
        if (point.actionName.Equals("ShowHand"))
        {
            hand.appear(point.vectorInfo);
        }
        if (point.actionName.Equals("Swipe"))
        {
            hand.swipe(point.vectorInfo);
        }
        if (point.actionName.Equals("Tap"))
        {
            hand.tap();
        }
        if (point.actionName.Equals("HideHand"))
        {
            hand.disappear();
        }

        if (point.actionName.Equals("HideMessage"))
        {
            message.dismissMessage();
        }

        if (point.actionName.Equals("DismissHand"))
        {
            hand.dismiss();
        }
        if (point.actionName.Equals("EnableOnlyCommands"))
        {
            man.setCommandsFilter(point.line1, point.line2);
        }

        if (point.actionName.Equals("EnableAllCommands"))
        {
            // Hiding the skip button together with lifting the filter ends the restricted part of
            // the tutorial.
            man.dismissCommandsFilter();
			skipButton.gameObject.SetActive(false);
        }

        // line1 and line2 choose the axis: a non-empty string arms that axis, ">" means the player
        // must go above the matching vectorInfo component, and any other text means below it.
        if (point.actionName.Equals("SetListenPlayer"))
        {
            listenPlayer = true;

            if (!point.line1.Equals(string.Empty))
            {
                listenX = true;
                if (point.line1.Equals(">"))
                {
                    XFromTo.Set(point.vectorInfo.x, 1000f);
                }
                else
                {
                    XFromTo.Set(-1000f, point.vectorInfo.x);
                }
            }

            if (!point.line2.Equals(string.Empty))
            {
                listenY = true;
                if (point.line2.Equals(">"))
                {
                    YFromTo.Set(point.vectorInfo.y, 1000f);
                }
                else
                {
                    YFromTo.Set(-1000f, point.vectorInfo.y);
                }
            }
        }

        // Spelled as the scenarios must write it to match.
        if (point.actionName.Equals("DusmissListenPlayer"))
        {
            listenPlayer = false;
        }

    }

    #region Initialize

    /// <summary>
    /// Must run before play or FixedUpdate, because it creates the scenario list and sets the
    /// scenario position counter.
    /// </summary>
    public void setupInfoObjects() { 
        hand = GetComponentInChildren<HandController>();
        Vector3 handPosition = hand.gameObject.transform.position;
        handPosition.x = 0 ; handPosition.y = OBJECDS_Y; handPosition.z = -0.9f ;
        hand.gameObject.transform.position = handPosition; 
        hand.init();

        // FindChild returns null when no child has this name, and the renderer reads below would
        // then throw.
        infoBackground = transform.FindChild("InfoBackgroundPrefab");

        message = GetComponentInChildren<MessageController>();
        Vector3 messagePosition = message.gameObject.transform.position;
        messagePosition.x = 0; messagePosition.y = OBJECDS_Y; messagePosition.z = -1f;
        message.gameObject.transform.position = messagePosition;
        message.background = infoBackground; 
        // The background's alpha is read here as the message's maximum opacity before the next
        // lines set it to 0; swapping the order would give the message a maximum of 0.
        message.bgMaxOpacity = infoBackground.renderer.material.color.a;
        message.init();

        Color backColor = infoBackground.renderer.material.color;
        backColor.a = 0;
        infoBackground.renderer.material.color = backColor;

        prepareScenarios();
        prepareScenarioLines();

    }

    /// <summary>
    /// Four entries, one per scenario; only scenarioLinePosition is read elsewhere in the shown
    /// code.
    /// </summary>
    private void prepareScenarioLines()
    {
        scenarioLine = new List<float>(10);
        scenarioLinePosition = -1;
        scenarioLine.Add( 0f);
        scenarioLine.Add( 1f );
        scenarioLine.Add( 2f);
        scenarioLine.Add( 3f);
        
    }

    /// <summary>
    /// Moves to the next scenario in order. The four scenarios allow four calls; a fifth gives
    /// index 4 and play throws.
    /// </summary>
    public void switchNextScenarioPart()
    {
        scenarioLinePosition++;
        // A running scenario is stopped and restarted on the new index first; play then runs
        // again, so either way the new scenario starts at time zero.
        if (playScenario)
        {
            playAfterDismiss(scenarioLinePosition);
        }
        play(scenarioLinePosition);
    }

    private void playAfterDismiss(int scenarioLinePosition)
    {
        stop();
        play(scenarioLinePosition);
    }


    /// <summary>
    /// Each addPoint call passes a time in seconds, an action name handled by doPoint, two numbers
    /// and two strings. Scenario 0 has no SetListenPlayer point, so within this class nothing moves
    /// it on to scenario 1.
    /// </summary>
    private void prepareScenarios()
    {
        scenarios = new List<InfoScenario>(10);

        InfoScenario scen0Swipes = new InfoScenario();
        scen0Swipes.init();
        scen0Swipes.totalTime = 99f;
		// Restricts input to the single command given in the fourth argument while the swipe hint
		// repeats.
		scen0Swipes.addPoint(0f, "EnableOnlyCommands", 0, 0, "LEFT", string.Empty);
        scen0Swipes.addPoint( 0.5f, "ShowMessage", -3f, -3.5f, "SWIPE LEFT", "TO GO LEFT" );
		scen0Swipes.addPoint( 0.5f, "ShowSkip", -0.5f, 0f, string.Empty, string.Empty );
        // Hint cycle: ShowHand at t, Swipe at t + 0.5, HideHand at t + 1.5, repeated every 5 s
        // from 1 s to 97.5 s. The last point ends the scenario at 97.5 s, before its totalTime of
        // 99.
        scen0Swipes.addPoint( 1f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
        scen0Swipes.addPoint( 1.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
        scen0Swipes.addPoint( 2.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 6f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 6.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 7.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 11f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 11.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 12.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 16f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 16.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 17.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 21f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 21.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 22.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 26f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 26.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 27.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 31f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 31.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 32.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 36f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 36.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 37.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 41f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 41.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 42.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 46f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 46.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 47.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 51f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 51.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 52.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 56f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 56.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 57.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 61f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 61.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 62.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 66f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 66.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 67.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 71f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 71.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 72.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 76f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 76.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 77.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 81f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 81.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 82.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 86f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 86.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 87.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 91f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 91.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 92.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen0Swipes.addPoint( 96f, "ShowHand", 2f, -0.5f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 96.5f, "Swipe", -2f, 0f, string.Empty, string.Empty);
		scen0Swipes.addPoint( 97.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

        scenarios.Add(scen0Swipes);

        // Allows two commands and repeats a swipe-then-tap hint every 5 s. Its totalTime of 28.5
        // matches the last point, so both ways of ending happen in the same step.
        InfoScenario scen1Taps = new InfoScenario();
        scen1Taps.init();
        scen1Taps.totalTime = 28.5f;
        // The 0.2 s HideMessage is listed before the two 0 s points after it, so the walk fires
        // those only once the counter passes 0.2 s.
        scen1Taps.addPoint(0f, "DismissHand", 0, 0, string.Empty, string.Empty);
        scen1Taps.addPoint(0.2f, "HideMessage", 0, 0, string.Empty, string.Empty);
        scen1Taps.addPoint(0f, "EnableOnlyCommands", 0, 0, "RIGHT", "STOP");
        scen1Taps.addPoint(1f, "ShowMessage", -3f, -3.5f, "SWIPE TO GO RIGHT", "THEN TAP TO STOP");
        scen1Taps.addPoint(1.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
        scen1Taps.addPoint(2f, "Swipe", 2f, 0f, string.Empty, string.Empty);
        scen1Taps.addPoint(3f, "Tap", 0f, 0f, string.Empty, string.Empty);
        scen1Taps.addPoint(3.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		// Written as 6 + 0.5 = 6.5 s, which keeps the 5 s spacing after the first cycle at 1.5 s.
		scen1Taps.addPoint( 6f + 0.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
		scen1Taps.addPoint( 7f, "Swipe", 2f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 8f, "Tap", 0f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 8.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen1Taps.addPoint( 11.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
		scen1Taps.addPoint( 12f, "Swipe", 2f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 13f, "Tap", 0f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 13.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen1Taps.addPoint( 16.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
		scen1Taps.addPoint( 17f, "Swipe", 2f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 18f, "Tap", 0f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 18.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen1Taps.addPoint( 21.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
		scen1Taps.addPoint( 22f, "Swipe", 2f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 23f, "Tap", 0f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 23.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen1Taps.addPoint( 26.5f, "ShowHand", 0f, -0.5f, string.Empty, string.Empty);
		scen1Taps.addPoint( 27f, "Swipe", 2f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 28f, "Tap", 0f, 0f, string.Empty, string.Empty);
		scen1Taps.addPoint( 28.5f, "HideHand", 0f, 0f, string.Empty, string.Empty);

        scenarios.Add(scen1Taps);

        // The only scenario that arms the player check, so the player's movement, not a timer,
        // moves the tutorial on to scenario 3.
        InfoScenario scen2ListenInfo = new InfoScenario();
        scen2ListenInfo.init();
        scen2ListenInfo.totalTime = 28f;
        scen2ListenInfo.addPoint(0f, "DismissHand", 0, 0, string.Empty, string.Empty);
        scen2ListenInfo.addPoint(0.2f, "HideMessage", 0, 0, string.Empty, string.Empty);
		// Empty line1 with line2 "<" arms only the y check, giving YFromTo (-1000, -2.4); once the
		// player's y drops below -2.4, checkCondition plays the next scenario, even after this one
		// has timed out at 28 s.
		scen2ListenInfo.addPoint(0f, "SetListenPlayer", 0, -2.4f, string.Empty, "<");
		scen2ListenInfo.addPoint(0f, "EnableOnlyCommands", 0, 0, "DOWN", "STOP");
        scen2ListenInfo.addPoint(1f, "ShowMessage", -3f, -3.5f, "SWIPE DOWN", "TO START CUTTING");
        scen2ListenInfo.addPoint(1.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint(2f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint(3f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen2ListenInfo.addPoint( 6f + 0.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 7f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 8f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen2ListenInfo.addPoint( 11.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 12f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 13f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen2ListenInfo.addPoint( 16.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 17f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 18f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen2ListenInfo.addPoint( 21.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 22f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 23f, "HideHand", 0f, 0f, string.Empty, string.Empty);

		scen2ListenInfo.addPoint( 26.5f, "ShowHand", 3f, 0.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 27f, "Swipe", 0f, -1.5f, string.Empty, string.Empty);
		scen2ListenInfo.addPoint( 28f, "HideHand", 0f, 0f, string.Empty, string.Empty);

        scenarios.Add(scen2ListenInfo);

        // Final scenario: lifts every command restriction, shows a closing message from 1 s to 2.5
        // s, and ends when its last point fires.
        InfoScenario scen3FinalEnd = new InfoScenario();
        scen3FinalEnd.init();
        scen3FinalEnd.totalTime = 3f ;
		scen3FinalEnd.addPoint(0f, "DismissHand", 0, 0, string.Empty, string.Empty);
		scen3FinalEnd.addPoint(0.2f, "HideMessage", 0, 0, string.Empty, string.Empty);
        // Listed after the 0.2 s HideMessage, so in this order the filter is lifted at about 0.2 s
        // rather than at 0.
        scen3FinalEnd.addPoint(0f, "EnableAllCommands", 0, 0, string.Empty, string.Empty);
        scen3FinalEnd.addPoint(1f, "ShowMessage", 0, 0, "NOW YOU ARE", "GOOD TO GO!");
        scen3FinalEnd.addPoint(2.5f, "HideMessage", 0, 0, string.Empty, string.Empty);
        scenarios.Add(scen3FinalEnd);


	}

    #endregion


}
