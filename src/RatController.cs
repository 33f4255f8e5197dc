/*
 * Walks an animated object back and forth between its start x and the mirrored x, idling a random
 * time between walks and flipping its scale to face the way it goes. MoveRoutine restarts itself
 * after each walk. _isLeft records which side the object stands on, so OnEnable can put it back
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RatController : MonoBehaviour
{
    [SerializeField] float _moveSpeed = 100;
    [SerializeField] float _maxSpeed = 200;
    [SerializeField] int _minTimeIdle = 1;
    [SerializeField] int _maxTimeIdle = 5;

    float _curSpeed;
    float _scaleX;
    bool _isLeft;
    Vector2 _startPos;
    Vector2 _target;
    Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
        _startPos = transform.localPosition;
        _target = _startPos;
        _target.x = -_target.x;
        _scaleX = transform.localScale.x;
    }

    void OnEnable()
    {
        Vector2 tmp = _startPos;
        tmp.x = -_startPos.x;
        transform.localPosition = _isLeft ? tmp : _startPos;
        StartCoroutine(MoveRoutine());
    }

    IEnumerator MoveRoutine()
    {
        // Integer Random.Range excludes the maximum, so the defaults give 1 to 4 seconds.
        yield return new WaitForSeconds(Random.Range(_minTimeIdle, _maxTimeIdle));
        ChangeFace(_isLeft);
        SetTarget(_isLeft);
        _curSpeed = Random.Range(_moveSpeed, _maxSpeed);
        _anim.SetFloat("MoveSpeed", _curSpeed / 100);
        // MoveTowards lands exactly on the target, so the exact comparison ends the loop; y stays
        // at the start y.
        while (System.Math.Abs(transform.localPosition.x - _target.x) > 0)
        {
            transform.localPosition = Vector2.MoveTowards(transform.localPosition,
                _target, _curSpeed * Time.deltaTime);
            _anim.SetBool("Moving", true);
            yield return null;
        }
        _anim.SetBool("Moving", false);
        _isLeft = !_isLeft;
        StartCoroutine(MoveRoutine());
    }

    void ChangeFace(bool isLeft)
    {
        Vector3 tmp = transform.localScale;
        tmp.x = isLeft ? -_scaleX : _scaleX;
        transform.localScale = tmp;
    }

    void SetTarget(bool isLeft)
    {
        _target.x = isLeft ? _startPos.x : -_startPos.x;
    }
}
