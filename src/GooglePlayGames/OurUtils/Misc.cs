namespace GooglePlayGames.OurUtils
{
    using System;

    /// <summary>
    /// Misc utilities.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// Compares byte by byte in order. Reference-equal arrays, including two nulls, count as
        /// identical.
        /// </summary>
        public static bool BuffersAreIdentical(byte[] a, byte[] b)
        {
            // if they are the same object, we can't get more identical than that
            if (a == b)
            {
                return true;
            }

            // if one of them is null, they can't be identical
            if (a == null || b == null)
            {
                return false;
            }

            // if one is longer than the other, they can't be identical
            if (a.Length != b.Length)
            {
                return false;
            }

            // compare bytes
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the input array itself, not a copy, when the range covers all of it, so writing
        /// to the result changes the source.
        /// </summary>
        public static byte[] GetSubsetBytes(byte[] array, int offset, int length)
        {
            if (array == null)
            {
                throw new System.ArgumentNullException("array");
            }

            // offset must index an existing byte, so an empty array always throws, even for length
            // 0.
            if (offset < 0 || offset >= array.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Written as Length - offset so that offset + length cannot overflow.
            if (length < 0 || array.Length - offset < length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            if (offset == 0 && length == array.Length)
            {
                return array;
            }

            byte[] result = new byte[length];
            Array.Copy(array, offset, result, 0, length);
            return result;
        }

        public static T CheckNotNull<T>(T value)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            return value;
        }

        public static T CheckNotNull<T>(T value, string paramName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return value;
        }
    }
}
