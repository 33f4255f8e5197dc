/*
 * Keeps the player's three saved missions, each stored in GameSettings player data as an index
 * into _data.dataArray plus a progress count. Start first draws three distinct random missions
 * when initAllMission is set. During a run (when GameController exists) it then starts one polling
 * coroutine per slot; otherwise it just displays the saved progress. Each coroutine reads zombie
 * or combo counts every frame, writes progress back through that slot's callback, and updates its
 * MissionLineUI. OnGameOver stops the polling through a shared flag, pays gold for finished
 * missions, draws replacements and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    [SerializeField]
    private MissionData _data;

    [SerializeField]
    private MissionLineUI _missionOne, _missionTwo, _missionThree;

    [SerializeField]
    private Button _replay, _gara, _ok;

    [SerializeField]
    private Sprite _iconKill, _iconCombo;

    /// <summary>
    /// Shared stop flag read by every MissionRoutine loop; it is set by OnGameOver and cleared in
    /// Start.
    /// </summary>
    private bool _isGameOver;

	/// <summary>
	/// One-shot callback, run and cleared by SetActive(false).
	/// </summary>
	public Action OnPanelClose;

    private void Start()
    {
        _isGameOver = false;

        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;

        // The reset runs before any slot index is read, so the rows and coroutines below use the
        // newly drawn missions.
        if (GameSettings.Instance.PlayerInfo.initAllMission)
        {
            ResetAllMission();
        }

        if (GameController.Instance != null)
        {
            Mission mission = _data.dataArray[player.missionOne];
            GameController control = GameController.Instance;
            // Started on GameController rather than this panel so polling continues while the
            // panel is hidden, because deactivating a GameObject stops coroutines started on its
            // components.
            control.StartCoroutine(MissionRoutine(mission, player.currentMissionOne, OnMissionOneValueChanged, _missionOne));
            mission = _data.dataArray[player.missionTwo];
            control.StartCoroutine(MissionRoutine(mission, player.currentMissionTwo, OnMissionTwoValueChanged, _missionTwo));
            mission = _data.dataArray[player.missionThree];
            control.StartCoroutine(MissionRoutine(mission, player.currentMissionThree, OnMissionThreeValueChanged, _missionThree));
        }
        else
        {
            // Outside a run, rows only show the saved progress, with no polling.
            Mission mission = _data.dataArray[player.missionOne];
            _missionOne.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, player.currentMissionOne, mission.price);
            mission = _data.dataArray[player.missionTwo];
            _missionTwo.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, player.currentMissionTwo, mission.price);
            mission = _data.dataArray[player.missionThree];
            _missionThree.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, player.currentMissionThree, mission.price);
        }
    }

    /// <summary>
    /// Both kill kinds map to the kill icon and all eight combo kinds to the combo icon; any other
    /// kind returns null.
    /// </summary>
    private Sprite GetIcon(MissionKind kind)
    {
        switch (kind)
        {
            case MissionKind.KillOneTime:
            case MissionKind.TotalKill:
                return _iconKill;
            case MissionKind.Combo10Total:
            case MissionKind.Combo20Total:
            case MissionKind.Combo30Total:
            case MissionKind.Combo40Total:
            case MissionKind.Combo10OneTime:
            case MissionKind.Combo20OneTime:
            case MissionKind.Combo30OneTime:
            case MissionKind.Combo40OneTime:
                return _iconCombo;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// These callbacks only change PlayerInfo in memory; ResetAllMission or OnGameOver saves it.
    /// </summary>
    private void OnMissionOneValueChanged(int value)
    {
        GameSettings.Instance.PlayerInfo.currentMissionOne = value;
    }

    private void OnMissionTwoValueChanged(int value)
    {
        GameSettings.Instance.PlayerInfo.currentMissionTwo = value;
    }

    private void OnMissionThreeValueChanged(int value)
    {
        GameSettings.Instance.PlayerInfo.currentMissionThree = value;

    }

    private void ResetAllMission()
    {
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;

        // Requires at least three missions. Each draw excludes the earlier picks, and if no index
        // is left the draw indexes an empty list and throws.
        int arrayCount = _data.dataArray.Length;
        // Cleared here so the reset happens once; the save below persists the flag along with the
        // new missions.
        player.initAllMission = false;
        int missionOneIndex = RandomIndex(new int[] { }, arrayCount);
        int missionTwoIndex = RandomIndex(new int[] { missionOneIndex }, arrayCount);
        int missionThreeIndex = RandomIndex(new int[] { missionOneIndex, missionTwoIndex }, arrayCount);
        player.missionOne = missionOneIndex;
        player.missionTwo = missionTwoIndex;
        player.missionThree = missionThreeIndex;

        player.currentMissionOne = 0;
        player.currentMissionTwo = 0;
        player.currentMissionThree = 0;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
    }

    /// <summary>
    /// Polls GameController once per frame until _isGameOver, turning its counters into progress
    /// for one slot; current is that slot's saved progress at the start.
    /// </summary>
    private IEnumerator MissionRoutine(Mission mission, int current, Action<int> onValueChane, MissionLineUI ui)
    {
        GameController control = GameController.Instance;
        int count = 0;
        switch (mission.kind)
        {
            // One-run kill mission: saved progress is reset to 0, and progress then equals this
            // run's zombie count, so a counter moving to 4 stores 4.
            case MissionKind.KillOneTime:
                count = control.CurrentZombieCount;
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, 0, mission.price);

                onValueChane(0);
                while (!_isGameOver)
                {
                    if (count != control.CurrentZombieCount)
                    {
                        onValueChane(control.CurrentZombieCount);
                        ui.SetCurrent(control.CurrentZombieCount, mission.maxTime);
                        count = control.CurrentZombieCount;
                    }
                    yield return null;
                }
                break;

            // Cumulative kill mission: each change adds its delta to the saved progress. For
            // example, saved 7 plus a counter rising from 0 to 3 stores 10.
            case MissionKind.TotalKill:
                count = control.CurrentZombieCount;
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, current, mission.price);
                while (!_isGameOver)
                {
                    if (count != control.CurrentZombieCount)
                    {
                        current += control.CurrentZombieCount - count;
                        onValueChane(current);
                        ui.SetCurrent(current, mission.maxTime);
                        count = control.CurrentZombieCount;
                    }
                    yield return null;
                }
                break;

            // One-time combo missions store only 0 or 1. Progress resets, and on the first frame
            // the combo count is at least 10 the coroutine stores 1 and ends early.
            case MissionKind.Combo10OneTime:
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, 0, mission.price);

                onValueChane(0);
                while (!_isGameOver)
                {
                    if (control.CurrentComboCount >= 10)
                    {
                        onValueChane(1);
                        ui.SetCurrent(1, mission.maxTime);
                        yield break;
                    }
                    yield return null;
                }
                break;

            // Same as Combo10OneTime with a threshold of 20.
            case MissionKind.Combo20OneTime:
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, 0, mission.price);

                onValueChane(0);
                while (!_isGameOver)
                {
                    if (control.CurrentComboCount >= 20)
                    {
                        onValueChane(1);
                        ui.SetCurrent(1, mission.maxTime);
                        yield break;
                    }
                    yield return null;
                }
                break;

            // Same as Combo10OneTime with a threshold of 30.
            case MissionKind.Combo30OneTime:
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, 0, mission.price);

                onValueChane(0);
                while (!_isGameOver)
                {
                    if (control.CurrentComboCount >= 30)
                    {
                        onValueChane(1);
                        ui.SetCurrent(1, mission.maxTime);
                        yield break;
                    }
                    yield return null;
                }
                break;

            // Same as Combo10OneTime with a threshold of 40.
            case MissionKind.Combo40OneTime:
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, 0, mission.price);

                onValueChane(0);
                while (!_isGameOver)
                {
                    if (control.CurrentComboCount >= 40)
                    {
                        onValueChane(1);
                        ui.SetCurrent(1, mission.maxTime);
                        yield break;
                    }
                    yield return null;
                }
                break;

            // Cumulative combo mission: adds 1 each time a polled change leaves the combo count at
            // exactly 10. A combo sitting at 10 counts once, but a count that goes from 9 to 11
            // between two frames adds nothing.
            case MissionKind.Combo10Total:
                count = control.CurrentComboCount;
                ui.Init(GetIcon( mission.kind), mission.decs, mission.maxTime, current, mission.price);
                while (!_isGameOver)
                {
                    if (count != control.CurrentComboCount)
                    {
                        count = control.CurrentComboCount;
                        if (count == 10)
                        {
                            current++;
                            onValueChane(current);
                            ui.SetCurrent(current, mission.maxTime);
                        }
                    }
                    yield return null;
                }
                break;
            // Same as Combo10Total, with 20 as the exact value.
            case MissionKind.Combo20Total:
                count = control.CurrentComboCount;
                ui.Init(GetIcon( mission.kind), mission.decs, mission.maxTime, current, mission.price);
                while (!_isGameOver)
                {
                    if (count != control.CurrentComboCount)
                    {
                        count = control.CurrentComboCount;
                        if (count == 20)
                        {
                            current++;
                            onValueChane(current);
                            ui.SetCurrent(current, mission.maxTime);
                        }
                    }
                    yield return null;
                }
                break;
            // Same as Combo10Total, with 30 as the exact value.
            case MissionKind.Combo30Total:
                count = control.CurrentComboCount;
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, current, mission.price);
                while (!_isGameOver)
                {
                    if (count != control.CurrentComboCount)
                    {
                        count = control.CurrentComboCount;
                        if (count == 30)
                        {
                            current++;
                            onValueChane(current);
                            ui.SetCurrent(current, mission.maxTime);
                        }
                    }
                    yield return null;
                }
                break;
            // Same as Combo10Total, with 40 as the exact value.
            case MissionKind.Combo40Total:
                count = control.CurrentComboCount;
                ui.Init(GetIcon(mission.kind), mission.decs, mission.maxTime, current, mission.price);
                while (!_isGameOver)
                {
                    if (count != control.CurrentComboCount)
                    {
                        count = control.CurrentComboCount;
                        if (count == 40)
                        {
                            current++;
                            onValueChane(current);
                            ui.SetCurrent(current, mission.maxTime);
                        }
                    }
                    yield return null;
                }
                break;
            // Unlisted kinds never call Init on the row and end the coroutine.
            default:
                break;
        }
        yield return null;
    }

    /// <summary>
    /// Picks uniformly from 0..count-1 minus the excluded values; for example, count 5 excluding
    /// {1,3} draws from {0,2,4}. The int form of Random.Range excludes its upper bound, so every
    /// remaining index is reachable.
    /// </summary>
    public int RandomIndex(int[] excludeInts, int count)
    {
        List<int> missions = new List<int>();
        for (int i = 0; i < count; i++)
        {
            missions.Add(i);
        }
        for (int i = 0; i < excludeInts.Length; i++)
        {
            // Excluded values that are not in the list are ignored by Remove.
            missions.Remove(excludeInts[i]);
        }
        return missions[UnityEngine.Random.Range(0, missions.Count)];
    }

    /// <summary>
    /// Pause layout: garage and replay buttons shown, OK hidden.
    /// </summary>
    public void PauseMode()
    {
        _ok.gameObject.SetActive(false);
        _gara.gameObject.SetActive(true);
        _replay.gameObject.SetActive(true);
    }

    /// <summary>
    /// Results layout: only the OK button shown.
    /// </summary>
    public void ShowMode()
    {
        _ok.gameObject.SetActive(true);
        _gara.gameObject.SetActive(false);
        _replay.gameObject.SetActive(false);
    }

    public void OnGameOver()
    {
        // Set first so every polling coroutine leaves its loop on its next frame.
        _isGameOver = true;

        gameObject.SetActive(true);

        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;

        // A slot is finished once its progress reaches maxTime; its price is read before the index
        // is replaced.
        if (player.currentMissionOne >= _data.dataArray[player.missionOne].maxTime)
        {
            int price = _data.dataArray[player.missionOne].price;
            player.resouce.gold += price;
            // Excludes the other two slots' current missions, including any already redrawn above,
            // so the slots stay distinct; the finished mission itself can be drawn again.
            player.missionOne = RandomIndex(new int[] { player.missionTwo, player.missionThree }, _data.dataArray.Length);
            player.currentMissionOne = 0;
            MonoSingleton<DistanceManager>.Instance.CrossValue(price);
            // The row switches to the new mission through a delayed animation run on
            // GameController.
            GameController.Instance.StartCoroutine(ChangeMissionRoutine(_missionOne, _data.dataArray[player.missionOne]));
        }

        if (player.currentMissionTwo >= _data.dataArray[player.missionTwo].maxTime)
        {
            int price = _data.dataArray[player.missionTwo].price;
            player.resouce.gold += price;
            player.missionTwo = RandomIndex(new int[] { player.missionOne, player.missionThree }, _data.dataArray.Length);
            player.currentMissionTwo = 0;
            MonoSingleton<DistanceManager>.Instance.CrossValue(price);
            GameController.Instance.StartCoroutine(ChangeMissionRoutine(_missionTwo, _data.dataArray[player.missionTwo]));
        }

        if (player.currentMissionThree >= _data.dataArray[player.missionThree].maxTime)
        {
            int price = _data.dataArray[player.missionThree].price;
            player.resouce.gold += price;
            player.missionThree = RandomIndex(new int[] { player.missionOne, player.missionTwo }, _data.dataArray.Length);
            player.currentMissionThree = 0;
            MonoSingleton<DistanceManager>.Instance.CrossValue(price);
            GameController.Instance.StartCoroutine(ChangeMissionRoutine(_missionThree, _data.dataArray[player.missionThree]));
        }

        // One save persists both the payouts and the progress written by the slot callbacks during
        // the run.
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
    }

    /// <summary>
    /// Uses realtime waits so it still advances while Time.timeScale is 0. After 1 s it triggers
    /// Off; after another 1 s it shows the new mission at zero progress and triggers On. The row
    /// object needs an Animator.
    /// </summary>
    private IEnumerator ChangeMissionRoutine(MissionLineUI ui, Mission newMission)
    {
        Animator anim = ui.GetComponent<Animator>();
        yield return new WaitForSecondsRealtime(1);
        anim.SetTrigger("Off");
        yield return new WaitForSecondsRealtime(1);
        ui.Init(GetIcon(newMission.kind), newMission.decs, newMission.maxTime, 0, newMission.price);
        anim.SetTrigger("On");
    }

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		// Only hiding fires OnPanelClose, and it is cleared afterwards so it runs at most once per
		// assignment.
		if (!active && OnPanelClose != null)
		{
			OnPanelClose();
			OnPanelClose = null;
		}
	}
}
