/*
 * Hand-driven enumerator for load progress: MoveNext returns true until SetComplete is called, so
 * a coroutine yielding it waits until then. Process reports the attached AsyncOperation's
 * progress, or 0 before one is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{

	public class AsyncLoadProcess : IEnumerator
	{
		bool m_IsDone;
		#region IEnumerator implementation

		public bool MoveNext ()
		{
			return !m_IsDone;
		}

		
		#endregion

		public void Reset()
		{
			m_IsDone = false;
		}

		AsyncOperation operation;

		public float Process {
			get {
				if (operation != null ) 
				{
					return operation.progress;
				}
				return 0f;
			}
		}

		public bool IsDone {
			get {
				return m_IsDone;
			}
		}

		public void SetComplete()
		{
			m_IsDone = true;
		}

		#region IEnumerator implementation

		public object Current {
			get;
			private set;
		}

		#endregion

		public void SetAsyncOperation (AsyncOperation operation)
		{
			this.operation = operation;
		}
	}
}
