/*
 * Copies a managed string into a native narrow or wide buffer: marshal it to unmanaged memory,
 * count the characters before the terminating zero, pass pointer and count to Module1, then free
 * the copy.
 */
using System;
using System.Runtime.InteropServices;
using std;

class StringUtil
{
  public static unsafe void CloneString(String s, NativeBuffer* os)
    {
        IntPtr tString = Marshal.StringToHGlobalAnsi(s);
        sbyte* tCstr = (sbyte*)tString.ToPointer();
        UInt32 tSize;
        // An empty string is set to length zero here, because the do-while would step past the
        // terminator.
        if (*tCstr == 0) tSize = 0;
        else
        {
            sbyte* tTmp = tCstr;
            do { ++tTmp; } while (*tTmp != 0);
            tSize = (UInt32)(tTmp - tCstr);
        }

        Module1.AssignNarrow(os, tCstr, tSize);

        Marshal.FreeHGlobal(tString);
    }
  public static unsafe void wCloneString(String s, WideStringBuilder* os)
  {
    IntPtr tString = Marshal.StringToHGlobalUni(s);
    char* tCstr = (char*) tString.ToPointer();
    UInt32 tSize;
    if (*tCstr == 0) tSize = 0;
    else
    {
      char* tTmp = tCstr;
      do { ++tTmp; } while (*tTmp != 0);
      // Pointer subtraction on char* gives a count of characters, not bytes.
      tSize = (UInt32) (tTmp - tCstr);
    }
    Module1.AssignWide(os, tCstr, tSize);

    Marshal.FreeHGlobal(tString);
  }
}
