/*
 * Re-applies a fixed active state to each listed target after its own random delay, every time
 * this object is enabled. OnEnable can first flip each target to the opposite state, then starts
 * one TargetDelayActive coroutine per target, which waits and then sets _active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayActiveObject : MonoBehaviour
{
    public bool ignoreTimeScale = true;

    public bool _use_reset = true;
    public bool _active = true;

    public GameObject[] _target;
    public float[] _delay;
    public float[] _random_max;
    /// <summary>
    /// A shorter _delay or _random_max array gives 0 for the missing indexes. For example, delay
    /// 1.5 and random_max 0.5 give a wait between 1.5 and 2.0 seconds, and a negative result is
    /// raised to 0.
    /// </summary>
    void OnEnable()
    {
        for(int i = 0; i < _target.Length; ++i)
        {
            if(_target[i] != null)
            {
                if(_use_reset == true)
                {
                    _target[i].SetActive(!_active);
                }

                float delay = 0f;

                if(i < _delay.Length)
                {
                    delay = _delay[i];
                }

                float random_max = 0f;

                if(i < _random_max.Length)
                {
                    random_max = _random_max[i];
                }

                float min = delay;

                float max = delay + random_max;

                float result = Rand(min, max);

                if(result < 0)
                {
                    result = 0;
                }

                StartCoroutine(TargetDelayActive(_target[i], result));
            }
        }
    }
    IEnumerator TargetDelayActive(GameObject target, float delay)
    {
        // A realtime wait keeps counting while Time.timeScale is 0, but a scaled wait does not.
        if (ignoreTimeScale == true)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        // Skips a target that was destroyed during the wait.
        if (target != null)
        {
            target.SetActive(_active);
        }
    }
    public float Rand(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
