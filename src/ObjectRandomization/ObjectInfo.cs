/*
 * Pairs an object with a weighting and a serialized numeric range, and tests whether a number
 * falls in that range.
 */
using System;
using UnityEngine;

namespace ObjectRandomization
{
	[Serializable]
	public class ObjectInfo
	{    
		public UnityEngine.Object obj;
		public float weighting = 1;

		[SerializeField]
		private float rangeStart = 0;
		[SerializeField]
		private float rangeEnd = 0;

		public float RangeStart
		{
			get { return rangeStart; }
			set { rangeStart = value; }
		}

		public float RangeEnd
		{
			get { return rangeEnd; }
			set { rangeEnd = value; }
		}

        public bool RangeContains(float number)
        {
            // The start is inclusive and the end exclusive, so the touching ranges [0,1) and [1,2)
            // never both hold 1.
            if (number >= rangeStart && number < rangeEnd)
                return true;
            else
                return false;
        }
    }


}
