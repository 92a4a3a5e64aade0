/*
 * Packs a fixed number of boolean flags into bytes, with bit n kept in byte n/8 at position n%8.
 * The indexer locks the instance around each single read or write, but ClearAll takes no lock.
 */
namespace NanoSimulatorNS {
 internal class BitArray {
  private byte[] _ByteArray;
  private int _NumberOfBits;

  public int Length {
   get { return _NumberOfBits; }
  }

  public int ByteCount {
   get { return _ByteArray.Length; }
  }

  public byte[] ByteArray {
   get { return _ByteArray; }
  }

  public BitArray(int numberOfBits) {
   _NumberOfBits = numberOfBits;
   // Rounds up to whole bytes, so 10 bits need (10+7)/8 = 2 bytes.
   _ByteArray = new byte[(_NumberOfBits+7)/8];
  }

  public bool this[int bitNumber] {
   get { 
    bool retval = false;
    lock(this) {
     retval = (_ByteArray[bitNumber/8] & (1 << (bitNumber%8))) != 0;
    }
    return retval;
   } 
   set {
    lock(this) {
     if(value) {
      _ByteArray[bitNumber/8] = (byte)(_ByteArray[bitNumber/8] | (1 << (bitNumber%8)));
     } else {
      _ByteArray[bitNumber/8] = (byte)(_ByteArray[bitNumber/8] & ~(1 << (bitNumber%8)));
     }
    }
   }
  }

  public void ClearAll() {
   for(int i = 0; i < _ByteArray.Length; i++) {
    _ByteArray[i] = 0;
   }
  }
 } // BitArray
}
