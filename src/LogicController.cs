/*
 * Runs one mission at a time in a loop. Missions picks a random index, shows that mission's text
 * and time limit, and three seconds later offMissionPanel spawns the matching prefab and starts a
 * countdown that ticks once per second. Update points the arrow at the spawned object and starts
 * the win sequence once its Busted component reports isBusted; the countdown reaching zero starts
 * the loss sequence instead. Both sequences add the result to that category's win/loss text, show
 * a result panel and an interstitial, then call Missions again. One index, mission_number, selects
 * from the missions list, times, missionsPref, the tags Mission1 to Mission6 and the six result
 * texts, so all of these must stay in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogicController : MonoBehaviour
{
    public Text missionText;
    public Text timeText;

    /// <summary>
    /// Set by Missions to 0..5; the countdown, cleanup and result recording all read it, so it must
    /// not change while a mission is running.
    /// </summary>
    int mission_number;
    /// <summary>
    /// Seconds left in the current mission, counted down by TimeCountDown.
    /// </summary>
    int time;

    public GameObject missionPanel;
    public GameObject missionComplete;
    public GameObject missionFailed;

    public PoliceLights bikeSiren;
    public Image bustedFill;

    /// <summary>
    /// Instance spawned for the current mission; Update tracks it only while it is non-null.
    /// </summary>
    GameObject GO;

    List<string> missions = new List<string>();
    List<int> times = new List<int>();

    /// <summary>
    /// Indexed by mission_number, so it needs at least as many entries as missions, in the same
    /// order.
    /// </summary>
    public List<GameObject> missionsPref = new List<GameObject>();

    /// <summary>
    /// True during the result sequences, which makes Update show "--/--" instead of the remaining
    /// time.
    /// </summary>
    bool missionOver;

    public GameObject challanButton;
    public GameObject challanPanel;
    public GameObject closeChallanPanelButton;

    public Text noParking;
    public Text hitAndRun;
    public Text overspeeding;
    public Text crossedRedLine;
    public Text trafficJam;
    public Text onewayLane;

    public Transform arrow;

    /// <summary>
    /// Space-separated tokens of each result text, refreshed every frame by SplitStrings; token 0
    /// is wins, token 2 is losses.
    /// </summary>
    string[] noParkingString;
    string[] hitAndRunString;
    string[] overspeedingString;
    string[] crossedRedLineString;
    string[] trafficJamString;
    string[] onewayLaneString;

    /// <summary>
    /// Win counts are re-read from the text before each increment, so the text is the stored
    /// record.
    /// </summary>
    int hit_run_win_count;
    int no_parking_win_count;
    int crossed_redline_win_count;
    int overspeeding_win_count;
    int traffic_jam_win_count;
    int oneway_lane_win_count;

    /// <summary>
    /// Loss counts, re-read from token 2 of the text before each increment.
    /// </summary>
    int hit_run_loss_count;
    int no_parking_loss_count;
    int crossed_redline_loss_count;
    int overspeeding_loss_count;
    int traffic_jam_loss_count;
    int oneway_lane_loss_count;

    private void Awake()
    {
        

    }

    // Start is called before the first frame update
    void Start()
    {
        arrow.gameObject.SetActive(false);
        missions.Add("Hit and run case has been spotted. Chase and catch the suspect");
        missions.Add("Car is parked in a no parking zone. Reach their and impose a fine");
        missions.Add("Car has crossed the red light. Catch the suspect and impose fine");
        missions.Add("Car is overspeeding. Case the car and give him speeding ticket");
        missions.Add("A person is driving on a one way lane. Impose fine on him");
        missions.Add("Traffic jam due to road accident. Reach their and clear the road");

        // Limits in seconds, matched by position to the mission texts above; for example, index 2
        // (red light) gets 120.
        times.Add(80);
        times.Add(90);
        times.Add(120);
        times.Add(100);
        times.Add(120);
        times.Add(140);

        Missions();
    }

    // Update is called once per frame
    void Update()
    {
        if (missionOver)
        {
            timeText.text = "Time : --/--";
            arrow.gameObject.SetActive(false);
        }
        else
        {
            timeText.text = "Time : " + time;
        }



        if (GO != null)
        {
            // Requires a Busted component somewhere under the spawned object.
            if (GO.GetComponentInChildren<Busted>().isBusted)
            {
                DestroyMissions();
                StartCoroutine(NewMission());
            }

            arrow.gameObject.SetActive(true);
            // Aims the arrow at the spawned object's child named "Agent".
            arrow.transform.LookAt(GO.transform.Find("Agent").transform);
        }

        SplitStrings();
    }

    void TimeCountDown()
    {
        // The first tick comes one second after spawning, so a limit of 80 reaches zero on the
        // 80th tick, about 81 seconds after the prefab appears.
        time--;
        if (time <= 0)
        {
            // Stops the repeating tick so the loss sequence starts only once.
            CancelInvoke("TimeCountDown");
            timeText.text = string.Empty;
            DestroyMissions();
            StartCoroutine(WaitForNextMission());
        }
    }

    void Missions()
    {
        // The integer overload excludes the maximum, so with six missions this gives 0 to 5.
        mission_number = UnityEngine.Random.Range(0, missions.Count);
        missionPanel.SetActive(true);
        StartCoroutine(offMissionPanel());
        missionText.text = missions[mission_number];

        // The same as time = times[mission_number] for the six valid indices.
        if (mission_number == 0)
        {
            time = times[0];
        }
        else if (mission_number == 1)
        {
            time = times[1];
        }
        else if (mission_number == 2)
        {
            time = times[2];
        }
        else if (mission_number == 3)
        {
            time = times[3];
        }
        else if (mission_number == 4)
        {
            time = times[4];
        }
        else if (mission_number == 5)
        {
            time = times[5];
        }

        bikeSiren.activeLight = true;
        missionOver = false;
    }

    void DestroyMissions()
    {
        // Removes the spawned UI item named "Item[Button](Clone)" together with the mission
        // object.
        Destroy(GameObject.Find("Item[Button](Clone)"));

        // The tag is the index plus one, so index 0 destroys the object tagged Mission1.
        switch (mission_number)
        {
            case 0:
                Destroy(GameObject.FindGameObjectWithTag("Mission1"));
                break;
            case 1:
                Destroy(GameObject.FindGameObjectWithTag("Mission2"));
                break;
            case 2:
                Destroy(GameObject.FindGameObjectWithTag("Mission3"));
                break;
            case 3:
                Destroy(GameObject.FindGameObjectWithTag("Mission4"));
                break;
            case 4:
                Destroy(GameObject.FindGameObjectWithTag("Mission5"));
                break;
            case 5:
                Destroy(GameObject.FindGameObjectWithTag("Mission6"));
                break;
        }
    }

    void SplitStrings()
    {
        // Each text must hold at least three space-separated tokens, or the indexing in
        // SetTextToSplitedStrings fails.
        hitAndRunString = hitAndRun.text.Split(' ');
        noParkingString = noParking.text.Split(' ');
        crossedRedLineString = crossedRedLine.text.Split(' ');
        overspeedingString = overspeeding.text.Split(' ');
        trafficJamString = trafficJam.text.Split(' ');
        onewayLaneString = onewayLane.text.Split(' ');
    }

    /// <summary>
    /// Adds one to the win or loss count of the category given by mission_number, keeping the
    /// middle token as it is; any other argument does nothing.
    /// </summary>
    void SetTextToSplitedStrings(string win_or_loss)
    {
        if (win_or_loss.Equals("win"))
        {
            if (mission_number == 0)
            {
                // Int32.Parse throws if token 0 is not an integer.
                hit_run_win_count = Int32.Parse(hitAndRunString[0]);
                hit_run_win_count++;
                // The loss count comes from the field, not from the text; with tokens "2", ":",
                // "0" and a loss field of 0, a win writes "3 : 0".
                hitAndRun.text = hit_run_win_count + " " + hitAndRunString[1] + " " + hit_run_loss_count;
            }
            else if (mission_number == 1)
            {
                no_parking_win_count = Int32.Parse(noParkingString[0]);
                no_parking_win_count++;
                noParking.text = no_parking_win_count + " " + noParkingString[1] + " " + no_parking_loss_count;
            }
            else if (mission_number == 2)
            {
                crossed_redline_win_count = Int32.Parse(crossedRedLineString[0]);
                crossed_redline_win_count++;
                crossedRedLine.text = crossed_redline_win_count + " " + crossedRedLineString[1] + " " + crossed_redline_loss_count;
            }
            else if (mission_number == 3)
            {
                overspeeding_win_count = Int32.Parse(overspeedingString[0]);
                overspeeding_win_count++;
                overspeeding.text = overspeeding_win_count + " " + overspeedingString[1] + " " + overspeeding_loss_count;
            }
            else if (mission_number == 4)
            {
                oneway_lane_win_count = Int32.Parse(onewayLaneString[0]);
                oneway_lane_win_count++;
                onewayLane.text = oneway_lane_win_count + " " + onewayLaneString[1] + " " + oneway_lane_loss_count;
            }
            else if (mission_number == 5)
            {
                traffic_jam_win_count = Int32.Parse(trafficJamString[0]);
                traffic_jam_win_count++;
                trafficJam.text = traffic_jam_win_count + " " + trafficJamString[1] + " " + traffic_jam_loss_count;
            }
        }
        else if (win_or_loss.Equals("loss"))
        {
            if (mission_number == 0)
            {
                hit_run_loss_count = Int32.Parse(hitAndRunString[2]);
                hit_run_loss_count++;
                hitAndRun.text = hit_run_win_count + " " + hitAndRunString[1] + " " + hit_run_loss_count;
            }
            else if (mission_number == 1)
            {
                no_parking_loss_count = Int32.Parse(noParkingString[2]);
                no_parking_loss_count++;
                noParking.text = no_parking_win_count + " " + noParkingString[1] + " " + no_parking_loss_count;
            }
            else if (mission_number == 2)
            {
                crossed_redline_loss_count = Int32.Parse(crossedRedLineString[2]);
                crossed_redline_loss_count++;
                crossedRedLine.text = crossed_redline_win_count + " " + crossedRedLineString[1] + " " + crossed_redline_loss_count;
            }
            else if (mission_number == 3)
            {
                overspeeding_loss_count = Int32.Parse(overspeedingString[2]);
                overspeeding_loss_count++;
                overspeeding.text = overspeeding_win_count + " " + overspeedingString[1] + " " + overspeeding_loss_count;
            }
            else if (mission_number == 4)
            {
                oneway_lane_loss_count = Int32.Parse(onewayLaneString[2]);
                oneway_lane_loss_count++;
                onewayLane.text = oneway_lane_win_count + " " + onewayLaneString[1] + " " + oneway_lane_loss_count;
            }
            else if (mission_number == 5)
            {
                traffic_jam_loss_count = Int32.Parse(trafficJamString[2]);
                traffic_jam_loss_count++;
                trafficJam.text = traffic_jam_win_count + " " + trafficJamString[1] + " " + traffic_jam_loss_count;
            }
        }
    }

    void ShowUnityAd()
    {

    }

    IEnumerator WaitForNextMission()
    {
        missionOver = true;
        CancelInvoke("TimeCountDown");
        // Records the loss before the two-second wait, while mission_number still names the failed
        // mission.
        SetTextToSplitedStrings("loss");
        yield return new WaitForSeconds(2f);

        bikeSiren.activeLight = false;
        missionFailed.SetActive(true);
        yield return new WaitForSeconds(1f);
        ConsoliAds.Instance. ShowInterstitial(5) ;
        yield return new WaitForSeconds(2f);

        missionFailed.SetActive(false);
        // The whole sequence takes 2 + 1 + 2 + 8 = 13 seconds before the next mission is chosen.
        yield return new WaitForSeconds(8f);
        Missions();
    }

    IEnumerator NewMission()
    {
        missionOver = true;
        CancelInvoke("TimeCountDown");
        SetTextToSplitedStrings("win");
        yield return new WaitForSeconds(2f);

        // Empties the busted meter before the next mission hands it to a new Busted component.
        bustedFill.fillAmount = 0;
        bikeSiren.activeLight = false;
        missionComplete.SetActive(true);
        yield return new WaitForSeconds(1f);
        ConsoliAds.Instance. ShowInterstitial(4) ;
        Debug.Log("Complete Level Unity Ad show ................");
        yield return new WaitForSeconds(2f);
        missionComplete.SetActive(false);
        // Same 13-second timing as the loss sequence.
        yield return new WaitForSeconds(8f);
        Missions();
    }

    IEnumerator offMissionPanel()
    {
        yield return new WaitForSeconds(3f);
        // Spawns the prefab for the chosen index at this controller's position.
        GO = Instantiate(missionsPref[mission_number], transform.position, Quaternion.identity);

        // Passes in the shared busted meter only if the prefab has a Busted component.
        if (GO.GetComponentInChildren<Busted>())
        {
            GO.GetComponentInChildren<Busted>().bustedFill = bustedFill;
        }
        missionPanel.SetActive(false);
        // The countdown starts only after spawning, so the three-second panel delay does not use
        // up mission time.
        InvokeRepeating("TimeCountDown", 1f, 1f);
    }

    public void ChallanButton()
    {
        // Button handler that shows the fine panel; CloseChallanPanelButton hides it again.
        challanPanel.SetActive(true);
    }

    public void CloseChallanPanelButton()
    {
        challanPanel.SetActive(false);
    }


}
