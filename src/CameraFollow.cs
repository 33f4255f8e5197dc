/*
 * Drives a camera that follows the car with speed-based zoom and optional shake, then moves to an
 * end point. StartFollow runs a coroutine that reads the car from GameController, places _bound
 * and _door at the view's bottom-left corner, and updates every frame until StopFollow clears
 * _isFollow. MoveToEndPoint works on its own: it tweens the camera over one second, then shows the
 * door and notifies GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Camera _cam;
    [SerializeField]
    private Transform _bound;
    [SerializeField]
    private Transform _door;
    [SerializeField]
    private Transform _endPoint;

    private CarControl _car;
    [SerializeField]
    float _endX = 375;
    [SerializeField]
    private float _minZoom = 11;
    [SerializeField]
    private float _maxZoom = 15;
    [SerializeField]
    private float _speedStartZoom = 200;
    [SerializeField]
    private float _speedMaxZoom = 500;
    private float _zoomValue;
    [SerializeField]
    private float _smoothValue = 1;
    private Transform _transform;
    private Vector3 _offset;
    private bool _isFollow;

    public bool Shaking { get; set; }
    [SerializeField]
    private float _shakeAmount = .1f;
    public float ShakeAmount
    {
        get { return _shakeAmount; }
        set { _shakeAmount = value; }
    }

    public void StartFollow()
    {
        StartCoroutine(CamFollow());
    }

    public void StopFollow()
    {
        _isFollow = false;
    }

    public void MoveToEndPoint()
    {
        LeanTween.move(gameObject, _endPoint.position, 1).setEase(LeanTweenType.easeInOutQuad).setOnComplete(OnEndPoint);
    }

    public void OnEndPoint()
    {
        _door.gameObject.SetActive(true);
        GameController.Instance.OnDoorClosing();
    }

    IEnumerator CamFollow()
    {
        _cam = GetComponent<Camera>();

        _car = GameController.Instance.Car;

        _bound.gameObject.SetActive(true);
        _bound.position = _cam.ViewportToWorldPoint(Vector2.zero);
        _door.position = _cam.ViewportToWorldPoint(Vector2.zero);

        _transform = transform;
        // The offset is captured once, so the car keeps the screen position it had when following
        // started.
        _offset = _transform.position - (Vector3)_car.RigidPos;
        _isFollow = true;
        while (_isFollow)
        {
            // Target zoom rises linearly with speed, and InverseLerp clamps: with the defaults any
            // speed up to 200 gives 11, 350 gives 13, and anything above 500 gives 15.
            if (_car.CurrentSpeed > _speedMaxZoom)
            {
                _zoomValue = _maxZoom;
            }
            else
            {
                _zoomValue = Mathf.InverseLerp(_speedStartZoom, _speedMaxZoom, _car.CurrentSpeed);
                _zoomValue = Mathf.Lerp(_minZoom, _maxZoom, _zoomValue);
            }
            // The size moves toward the target by _smoothValue units per second instead of
            // jumping, then is clamped to the zoom range.
            if (_cam.orthographicSize < _zoomValue)
            {
                _cam.orthographicSize += _smoothValue * Time.deltaTime;
            }
            else if (_cam.orthographicSize > _zoomValue)
            {
                _cam.orthographicSize -= _smoothValue * Time.deltaTime;
            }

            _cam.orthographicSize = Mathf.Clamp(_cam.orthographicSize, _minZoom, _maxZoom);

            // Horizontal tracking stops once the camera reaches _endX, while zoom keeps updating.
            if (transform.position.x < _endX)
            {
                Vector3 camPos = (Vector3)_car.RigidPos + _offset;

                // The camera only advances in x: if the car falls behind, x is held and only y
                // follows.
                if (_transform.position.x < camPos.x)
                {
                    if (Shaking == true)
                    {
                        // Each shake offset is uniform in [-ShakeAmount, ShakeAmount], so 0.1
                        // moves the camera up to 0.1 units either way.
                        float quakeX = Random.value * ShakeAmount * 2 - ShakeAmount;
                        float quakeY = Random.value * ShakeAmount * 2 - ShakeAmount;
                        camPos.x += quakeX;
                        camPos.y += quakeY;
                    }
                    camPos.z = -10;
                    _transform.position = camPos;
                }
                else
                {
                    camPos.x = transform.position.x;
                    camPos.z = -10;
                    _transform.position = camPos;
                }
            }

            yield return null;
        }
    }
}
