/*
 * Breaks off one car part per call in a fixed order: first door, second door, then the gun once
 * out of ammo and the boost once its fuel is spent. A step whose part is missing or not yet due
 * moves on and recurses. A single call can pass several steps but breaks at most one part.
 */
using UnityEngine;

public class DropPartControl : MonoBehaviour
{
    [Header("Dropable")]
    [SerializeField] private DropableObject _zombieKitDrop;
    [SerializeField] private DropableObject _firstDoorDrop;
    [SerializeField] private DropableObject _secondDoorDrop;
    [SerializeField] private DropableObject _gunDrop;
    [SerializeField] private DropableObject _boostDrop;

    /// <summary>
    /// Current step, 0 to 4; step 0 always moves on at once.
    /// </summary>
    private int _currentDrop;

    public void Drop(CarControl car)
    {
        switch (_currentDrop)
        {
            case 0:
                _currentDrop++;
                Drop(car);
                break;
            case 1://first door
                if (_firstDoorDrop != null)
                {
                    GameController.Instance.SlowMotion(1.5f);
                    _firstDoorDrop.Break();
                    // Cleared after breaking, so a later pass through this step falls through to
                    // the next.
                    _firstDoorDrop = null;
                    _currentDrop++;
                }
                else
                {
                    _currentDrop++;
                    Drop(car);
                }
                break;
            case 2://secondDoor
                if (_secondDoorDrop != null)
                {
                    GameController.Instance.SlowMotion(1.5f);
                    _secondDoorDrop.Break();
                    _secondDoorDrop = null;
                    _currentDrop++;
                }
                else
                {
                    _currentDrop++;
                    Drop(car);
                }
                break;
            case 3://gun
                if (_gunDrop != null && _gunDrop.isActiveAndEnabled)
                {
                    // A gun with ammo left is skipped, moving on to the boost step.
                    if (car.BulletCount <= 0)
                    {
                        GameController.Instance.SlowMotion(1.5f);
                        _gunDrop.Break();
                        _gunDrop = null;
                        _currentDrop++;
                    }
                    else
                    {
                        _currentDrop++;
                        Drop(car);
                    }
                }
                else
                {
                    // Without a gun the boost step is tried, if there is a boost part to drop.
                    _currentDrop++;
                    if (_boostDrop != null && _boostDrop.isActiveAndEnabled)
                        Drop(car);
                }
                break;
            case 4://boost
                // A boost part with fuel left ends the call with nothing dropped and the step kept
                // at 4.
                if (_boostDrop != null && _boostDrop.isActiveAndEnabled)
                {
                    if (car.CurrentBoostFuel <= 0)
                    {
                        GameController.Instance.SlowMotion(1.5f);
                        _boostDrop.Break();
                        _boostDrop = null;
                        // Stepping back to 3 means later calls alternate between steps 3 and 4,
                        // breaking nothing once both parts are gone.
                        _currentDrop--;
                    }
                }
                else
                {
                    // With the boost part gone, this returns to the gun step, and retries it at once
                    // only when the gun is out of ammo: a gun with ammo would send the call back
                    // here without end.
                    _currentDrop--;
                    if (car.BulletCount <= 0)
                        Drop(car);
                }
                break;
        }
    }

}
