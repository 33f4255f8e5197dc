/*
 * Each frame sets the camera's x in proportion to the target's progress from _startX to _endX,
 * mapped onto camera x from _camStartX to _camEndX.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private float _startX;
    [SerializeField]
    private float _endX;
    [SerializeField]
    private Transform _camPos;
    [SerializeField]
    private Transform _target;

    private float _camStartX;
    private float _camEndX = 52;

    private float CurrentTargetPos { get { return Mathf.InverseLerp(_startX, _endX, _target.position.x); } }
    private float CurrentCamPos { get { return Mathf.InverseLerp(_camStartX, _camEndX, _camPos.position.x); } }

    private void Update()
    {
        // InverseLerp clamps to 0..1, so the camera stays within its range; _camStartX is never
        // assigned and stays 0, so a target halfway along gives x = 26.
        float x = Mathf.Lerp(_camStartX, _camEndX, CurrentTargetPos);
        Vector3 newPos = _camPos.position;
        newPos.x = x;
        _camPos.position = newPos;
    }
}
