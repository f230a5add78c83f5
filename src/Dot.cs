/*
 * Schedules a dot's appearance and disappearance on its Animator by storing future times that
 * Update compares with Time.time, firing a "Show" or "Hide" trigger once each. Show and Hide delay
 * by index times a fade duration, so increasing indices stagger. The object destroys itself when
 * the base layer settles in "End", or at once if hidden before it became visible.
 */
using System;
using UnityEngine;


    public class Dot : MonoBehaviour
    {
        private Animator _animator;

        private bool _isVisible;
        private bool _isDestroyed;

        public float FadingDuration=0.5f;
        public float FadingDurationTravel=0.5f;

        /// <summary>
        /// MaxValue means nothing is scheduled.
        /// </summary>
        public float _startTimeShow = float.MaxValue;
        public float _starTimeHide = float.MaxValue;

        // Use this for initialization
        void Start()
        {
                _animator = GetComponent<Animator>();
            
        }

        // Update is called once per frame
        void Update()
        {
            
            // Show wins when both are due, so the hide fires on a later frame.
            if (_startTimeShow <= Time.time)
            {
               
                _isVisible = true;
                _startTimeShow = Single.MaxValue;
                _animator.SetTrigger("Show");
                
            }
                else if(_starTimeHide <= Time.time)
            {
                _starTimeHide =  Single.MaxValue;
                _animator.SetTrigger("Hide");
            }

            if (!_animator.IsInTransition(0))
            {
                // _isDestroyed stops repeated Destroy calls while the object lingers until frame
                // end.
                if (_animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.End") && !_isDestroyed)
                {
                    Destroy(gameObject);
                    _isDestroyed = true;
                }
            }
        }

        public void Hide(float index, bool isTravelling)
        {
            if (_isVisible)
            {
                // Index 3 with FadingDuration 0.5 hides 1.5 seconds from now.
                _starTimeHide = Time.time + index*(isTravelling? FadingDurationTravel : FadingDuration);
            }
            else if(!_isDestroyed)
            {
                // A dot not yet shown has nothing to fade, so it is removed directly.
                Destroy(gameObject);
                _isDestroyed = true;
            }
        }

        public void Show(float index, bool isTravelling)
        {
          
            _startTimeShow = Time.time + index*(isTravelling ? FadingDurationTravel : FadingDuration);
        }
    }
