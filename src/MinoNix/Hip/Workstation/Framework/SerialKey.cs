/*
 * Holds a serial key as raw bytes, given either directly or as a hex string. Two keys are equal
 * when their bytes match one by one, and ToString turns the bytes back into hex.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework
{
	[Serializable]
	public class SerialKey
	{
		private readonly byte[] _rawSerialKey;

		public SerialKey(byte[] rawRegistrationKey)
		{
			_rawSerialKey = rawRegistrationKey;
		}

		/// <summary>
		/// If the hex conversion throws, the key is left null instead of the exception propagating.
		/// </summary>
		public SerialKey(string strRegKey)
		{
			try
			{
				// convert the hex text/string to bytes
				byte[] encrypted = Utilities.ConvertUtils.GetBytesFromHexString(strRegKey);
				_rawSerialKey = encrypted;
			}
			catch
			{
				_rawSerialKey = null;
			}
        }

		public byte[] RawSerialKey
		{
			get
			{
                return _rawSerialKey;
			}
		}

		public override bool Equals(object obj)
		{
			// A key whose bytes are null equals no object, not even itself.
			if( this.RawSerialKey == null ) { return false; }
			if(obj == null) { return false; }
			if( !( obj is SerialKey ) ) { return false; }
			SerialKey regKey = obj as SerialKey;
			if( regKey.RawSerialKey == null ) { return false; }
			if(this.RawSerialKey.Length != regKey.RawSerialKey.Length) { return false; }
			for(int i=0;i<this.RawSerialKey.Length;i++)
			{
				if(this.RawSerialKey[i] != regKey.RawSerialKey[i]) { return false; }
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
		
		public override string ToString()
		{
			// A null key prints as an empty string.
			if(this.RawSerialKey == null) { return string.Empty; }
			return Utilities.ConvertUtils.GetHexStringFromBytes(this.RawSerialKey);
		}
	}
}
