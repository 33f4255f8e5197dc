/*
 * Builds the garage car carousel and one upgrade panel per car, and slides the carousel to a
 * chosen car. InitCars clones the template child once per CarData into the template's parent,
 * labels each clone with its prefab name in lower case, places a model inside it, and then
 * destroys the template. InitUpgrades clones the upgrade template once per car and collects the
 * UpgradePartUI children of each clone. Both slide methods share one coroutine handle, so only the
 * latest slide runs. Each slide moves the parent by the negative of a child's local position, so
 * that child ends at the parent's origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarageCarPanel : MonoBehaviour
{
    [Header("Native Car")]
    [SerializeField]
    private NativeAds _nativeAds;
    [SerializeField]
    private Transform _nativeCar;

    [SerializeField]
    private GameObject _carChildPrefab, _upgradePartPrefab;
    [SerializeField]
    private Animator[] _panelAnim;

    [SerializeField]
    private Button _prevCar, _nextCar;

    public CarData[] data;

    private Transform _carParent;
    private Transform[] _cars;
    private List<GameSettings.CarUpgrade> _bought;
    [SerializeField]
    private List<UpgradePartUI[]> _upgradeList;
    private List<Animator> _parentUpgradeList;

    private Coroutine _carLerping;

    private int _lastCar;
    private readonly int _currentCar;

    public GarageCarPanel(int currentCar)
    {
        _currentCar = currentCar;
    }

    public void ActiveMainButton(bool active, bool ignoreTop)
    {
        for (int i = 0; i < _panelAnim.Length; i++)
        {
            // With ignoreTop set, the first animator keeps its current state.
            if (!ignoreTop || i != 0)
            {
                _panelAnim[i].SetBool("Hide", !active);
            }
        }
        // Only the upgrade panel of the car at _currentCar is toggled. This needs InitUpgrades to
        // have filled the list first.
        _parentUpgradeList[_currentCar].SetBool("Hide", !active);
    }

    private void InitCars()
    {
        _carParent = _carChildPrefab.transform.parent;
        List<Transform> cars = new List<Transform>();

        for (int i = 0; i < data.Length; i++)
        {
            // cars[i] is the clone just added, because the list starts empty and grows by one each
            // pass.
            cars.Add( Instantiate(_carChildPrefab, _carParent).transform);
            cars[i].gameObject.SetActive(true);

            cars[i].GetComponentInChildren<Text>().text = data[i].prefab.name.ToLower();
            Instantiate(data[i].prefab, cars[i]);
        }
        // Clones are appended after the template, so child 0 is still the template. Destroy
        // removes it at the end of the frame.
        Destroy(_carParent.GetChild(0).gameObject);
        _cars = cars.ToArray();
    }

    private void InitUpgrades()
    {
        _upgradeList = new List<UpgradePartUI[]>();
        _parentUpgradeList = new List<Animator>();
        for (int i = 0; i < data.Length; i++)
        {
            int upgradeLenth = data[i].upgrade.Length;
            _upgradeList.Add(new UpgradePartUI[upgradeLenth]);
            // The sized array added above is replaced by the components found under this clone.
            // Its length therefore follows the template's children, not data[i].upgrade.Length.
            _parentUpgradeList.Add(Instantiate(_upgradePartPrefab, _upgradePartPrefab.transform.parent).GetComponent<Animator>());
            _upgradeList[i] = _parentUpgradeList[i].GetComponentsInChildren<UpgradePartUI>();
        }
    }

    private void RefreshButtonCar()
    {
        // The previous arrow is hidden on the first car and the next arrow on the last car.
        _prevCar.gameObject.SetActive(!(_currentCar == 0));
        _nextCar.gameObject.SetActive(!(_currentCar == _cars.Length - 1));
    }

    private void LerpToCurrentCar()
    {
        if (_carLerping != null)
        {
            StopCoroutine(_carLerping);
        }
        _carLerping = StartCoroutine(LerpToCarRoutine(0.5f));
    }

    /// <summary>
    /// Lerp _carParent localPos to target pos create by native car
    /// </summary>
    private void LerpToNativeCar()
    {
        if (_carLerping != null)
        {
            StopCoroutine(_carLerping);
        }
        _carLerping = StartCoroutine(LerpToNativeCarRoutine(0.5f));
    }

    private IEnumerator LerpToNativeCarRoutine(float maxTime)
    {
        // The target position is read only after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        Vector3 position = -_nativeCar.localPosition;

        float elapsedTime = 0;
        Vector3 startPos = _carParent.localPosition;
        // A t above 1 is clamped by Slerp.
        while (elapsedTime < maxTime)
        {
            elapsedTime += Time.deltaTime;
            // Slerp interpolates the positions as vectors with both direction and length, so the
            // path can curve. For example, with maxTime 0.5, an elapsed time of 0.25 gives t =
            // 0.5.
            _carParent.localPosition = Vector3.Slerp(startPos, position, (elapsedTime / maxTime));
            yield return null;
        }
    }

    /// <summary>
    /// Lerp _carParent localPos to target pos create by current car
    /// </summary>
    private IEnumerator LerpToCarRoutine(float maxTime)
    {
        yield return new WaitForEndOfFrame();

        // The cast to Vector2 drops z, so the target z is 0. For example, a car at (6, 0) moves
        // the parent to (-6, 0).
        Vector3 position = -(Vector2)_cars[_currentCar].localPosition;

        float elapsedTime = 0;
        Vector3 startPos = _carParent.localPosition;
        while (elapsedTime < maxTime)
        {
            elapsedTime += Time.deltaTime;
            _carParent.localPosition = Vector3.Slerp(startPos, position, (elapsedTime / maxTime));
            yield return null;
        }
    }
}
