using System;

namespace MinoNix.General.DesignPatterns
{
	/// <summary>
	/// Base of the classes that hold unmanaged resources. Derived classes release theirs in
	/// Dispose(bool), set Disposed and then call the base.
	/// </summary>
	public class BaseResource : IDisposable
	{
		private bool _disposed;

		public BaseResource()
		{
		}

		protected bool Disposed
		{
			get { return _disposed; }
			set { _disposed = value; }
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			_disposed = true;
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}
		}
	}
}
