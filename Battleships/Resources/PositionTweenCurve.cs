/*
 * Offsets a position along three animation curves scaled by a factor drawn in Activate from
 * scaleMinMax. Activate must run first; until then the factor is zero and UseCurve returns the
 * position unchanged.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battleships.Resources
{
    public class PositionTweenCurve
    {
        [Serializable]
        public class Data
        {
            public AnimationCurve curveX, curveY, curveZ;
            public Vector2 scaleMinMax;
        }    
        
        public Action onFinished;
        private Data data;        
        private float scaleFactor;

        public PositionTweenCurve(Data data)
        {
            this.data = data;
        }

        public void Activate()
        {
            this.scaleFactor = Random.Range(this.data.scaleMinMax.x, this.data.scaleMinMax.y);
        }
        
        public Vector3 UseCurve(Vector3 position, float progress01)
        {
            // For example, curveX at progress 0.5 returning 2 with a factor of 1.5 moves x by 3.
            position.x += data.curveX.Evaluate(progress01) * scaleFactor;
            position.y += data.curveY.Evaluate(progress01) * scaleFactor;
            position.z += data.curveZ.Evaluate(progress01) * scaleFactor;
                                   
            return position;
        }

        public void Deactivate()
        {
        }
    }
}
