/*
 * Computes a growing target mass for spheres from elapsed game time and stores it in the public
 * sphereCurrentMass every frame. Up to _estimateTime minutes the extra weight follows
 * _weightProgress scaled by _weightMultplier; after that it grows linearly with _a.
 */
using UnityEngine;
using Vexe.Runtime.Types;

    public class DificultManager : BaseBehaviour
    {

        [SerializeField]
        private AnimationCurve _weightProgress;

        [SerializeField, fSlider(1,3)]
        private float _estimateTime;

        [SerializeField]
        private Sphere _spherePrefab;

        public float sphereCurrentMass;

        [SerializeField, fSlider(1,5)]
        private float _weightMultplier;

        float _startTime;
        
        [SerializeField, fSlider(0,2)]
        float _a;

        private float baseWeight;
        void Start()
        {
            sphereCurrentMass = baseWeight = _spherePrefab.MyMass;
        }


        void Update()
        {
            UpdateSphereWeight();
        }

        private void UpdateSphereWeight()
        {
            // The game time is normalised against the estimate in minutes. For example, with
            // _estimateTime 2 and 60 s played, passedTime is 60 / 120 = 0.5, and the curve is
            // sampled at 0.5.
            float passedTime = GameplayManager.Instance.GameTime / (_estimateTime * 60);

            float addedWeight;
                        
            if (passedTime <= 1)
            {
                addedWeight = _weightProgress.Evaluate(passedTime) * _weightMultplier;
            }

            else {

                // Past the estimate the curve is no longer used; the weight is _a times total
                // seconds. For example, _a 0.5 at 150 s adds 75.
                addedWeight = _a * GameplayManager.Instance.GameTime;
            }

            sphereCurrentMass = baseWeight + addedWeight;

        }

    }
