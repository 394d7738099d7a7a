/*
 * Implements a symmetric cipher in which the encryptor and the decryptor are this same object.
 * Both factory methods store the key and IV on the instance and return it. Each byte is XORed with
 * a key byte chosen through the IV, so applying the transform twice restores the input.
 */
using System;
using System.Security.Cryptography;

	internal sealed class CustomAES : SymmetricAlgorithm, ICryptoTransform, IDisposable
	{
			private RandomNumberGenerator rand;
			
			public CustomAES()
			{
				LegalKeySizesValue = new KeySizes[] {new KeySizes(128, 128, 0)};
				KeySize = 128;
				LegalBlockSizesValue = new KeySizes[] {new KeySizes(128, 128, 0)};
				BlockSize = 128;
				rand = RandomNumberGenerator.Create();
				
			}
		
		  /// <summary>
		  /// Encryptor and decryptor share this instance's Key and IV, so creating another
		  /// transform replaces the settings of any transform already returned.
		  /// </summary>
		  public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
		  {
		     Key = rgbKey;
		     IV = rgbIV;
		     
		     return this;
		  }
		
		  public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
		  {
		     Key = rgbKey;
		     IV = rgbIV;
		     
		     return this;
		  }
		
		  public override void GenerateIV()
		  {
		     byte[] iv = new byte[16];
		     rand.GetBytes(iv);
		     IV = iv;
		  }
		
		  public override void GenerateKey()
		  {
		     byte[] key = new byte[16];
		     rand.GetBytes(key);
		     Key = key;
		  }
		
		  public int TransformBlock(byte[] inputBuffer,int inputOffset, int inputCount,byte[]outputBuffer,int outputOffset)
		    {
		      int kl = Key.Length;
		      int il = IV.Length;
		
		      for (int i = 0; i < inputCount; i++) {
		        // For byte i, IV[i mod IV length] picks the key index modulo key length; for
		        // example, IV byte 20 with a 16-byte key selects Key[4]. The index i restarts at 0
		        // on each call.
		        int ivMod = IV[i % il];
		        outputBuffer[i + outputOffset] = (byte) (inputBuffer[i + inputOffset] ^ Key[ivMod % kl]);
		      }
		      return inputCount;
			}
		
			public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		    {
		      byte[] output = new byte[inputCount];
		      this.TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
		      return output;
		    }
		
		    public bool CanReuseTransform
		    {
		      get { return true; }
		    }
		    public bool CanTransformMultipleBlocks
		    {
		      get { return true; }
		    }
		    public int InputBlockSize
		    {
		      get { return 16; }
		    }
		    public int OutputBlockSize
		    {
		      get { return 16; }
		    }
		
		
	  }
