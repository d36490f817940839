namespace Dordalor.Client
{
	using System;
	using System.Security.Cryptography;

	/// <summary>
	/// Algorithmicaly secure random number generator based on CryptoRNGServiceProvider
	/// </summary>
	public sealed class SecureRandom : IDisposable
	{
		private readonly RNGCryptoServiceProvider secureRandom = new RNGCryptoServiceProvider();

		/// <summary>
		/// Same to Random.Next()
		/// </summary>
		public int Next( int maxValue )
		{
			// A maxValue of zero or less returns 0 instead of throwing, unlike Random.Next.
			if( maxValue <= 0 )
			{
				return 0;
			}
			var randomNumber = new byte[ 4 ];
			secureRandom.GetBytes( randomNumber );
			// The modulo has a slight bias: values below 2^32 mod maxValue come up a little more
			// often. For maxValue 3, 2^32 mod 3 = 1, so 0 is slightly favored.
			return ( int )( Math.Truncate( ( double )BitConverter.ToUInt32( randomNumber, 0 ) ) % maxValue );
		}

		/// <summary>
		/// releases all unmanaged resources
		/// </summary>
		public void Dispose()
		{
			// Callers must dispose this to release the provider.
			secureRandom?.Dispose();
		}
	}
}
