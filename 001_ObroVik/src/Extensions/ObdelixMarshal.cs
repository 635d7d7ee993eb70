/*
 * Copies ObdelixFormParam records and WINDOWPOS structures between managed values and unmanaged
 * memory. Arrays are laid out back to back: element i starts at the base address plus i times
 * Marshal.SizeOf of the record type, and every reader and writer uses that same stride. The NewPtr
 * methods allocate a block with AllocHGlobal and fill it through the matching save method, so the
 * caller owns the returned memory. The array readers log a warning and rethrow when a read fails.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.Extensions
{
    internal class ObdelixMarshal
    {
        public const int PointerSize = 0;

        public static ObdelixFormParam PtrToObdelixFormParam(IntPtr ptr)
        {
            return (ObdelixFormParam) Marshal.PtrToStructure(ptr, typeof(ObdelixFormParam));
        }

        /// <summary>
        /// Reads count contiguous records starting at ptrArray; the memory must hold at least count
        /// * SizeOf(ObdelixFormParam) bytes.
        /// </summary>
        public static ObdelixFormParam[] PtrToObdelixFormParamArray(IntPtr ptrArray, int count)
        {
            try
            {
                ObdelixFormParam[] paramArray = new ObdelixFormParam[count];
                int paramSize = Marshal.SizeOf(typeof(ObdelixFormParam));
                // The base address is taken as a long so each element address is base plus an
                // offset; with a 24-byte record, element 3 would start 72 bytes past the base.
                long i_ptr = ptrArray.ToInt64();

                for (int i = 0; i < count; i++)
                {
                    IntPtr item = (IntPtr) (i_ptr + (i * paramSize));
                    paramArray[i] = PtrToObdelixFormParam(item);
                }

                return paramArray;
            }
            catch(Exception ex)
            {
                Log.AddWarning("PtrToObdelixFormParamArray: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Uses the same stride-based read as the array overload, but fills the caller's list
        /// instead of returning a new array.
        /// </summary>
        public static void PtrToObdelixFormParamArray(IntPtr ptrArray, int count, ref System.Collections.ArrayList formParams)
        {
            try
            {
                // The list is emptied first, so afterwards it holds exactly count records and none
                // of its earlier content.
                formParams.Clear();

                int paramSize = Marshal.SizeOf(typeof(ObdelixFormParam));
                long i_ptr = ptrArray.ToInt64();

                for (int i = 0; i < count; i++)
                {
                    IntPtr item = (IntPtr)(i_ptr + (i * paramSize));

                    formParams.Add(PtrToObdelixFormParam(item));
                }
            }
            catch (Exception ex)
            {
                Log.AddWarning("PtrToObdelixFormParamArray: " + ex.Message);
                throw ex;
            }
        }

        public static void SaveToExistsPtr(ObdelixFormParam[] array, IntPtr ptrArray)
        {
            ObdelixFormParam Item;
            IntPtr ptr;

            int paramSize = Marshal.SizeOf(typeof(ObdelixFormParam));
            long i_ptr = ptrArray.ToInt64();

            // Writes array.Length records, so the block at ptrArray must already hold at least
            // that many; the NewPtr overloads size it to match.
            for (int i = 0; i < array.Length; i++)
            {
                ptr = (IntPtr)(i_ptr + (i * paramSize));
                Item = array[i];
                // With fDeleteOld false, the old contents of the target memory are overwritten
                // without freeing anything they referred to.
                Marshal.StructureToPtr(Item,ptr,false);
            }
        }

        /// <summary>
        /// Expects every element of the list to be an ObdelixFormParam; any other type fails the cast.
        /// </summary>
        public static void SaveObdelixFormParamArrayToExistsPtr(System.Collections.ArrayList array, IntPtr ptrArray)
        {
            ObdelixFormParam Item;
            IntPtr ptr;

            int paramSize = Marshal.SizeOf(typeof(ObdelixFormParam));
            long i_ptr = ptrArray.ToInt64();

            for (int i = 0; i < array.Count; i++)
            {
                ptr = (IntPtr)(i_ptr + (i * paramSize));
                // Unboxes each element, so a non-ObdelixFormParam entry throws here after the
                // earlier elements are already written.
                Item = (ObdelixFormParam) array[i];
                Marshal.StructureToPtr(Item, ptr, false);
            }
        }

        public static IntPtr NewPtrForObdelixFormParamArray(System.Collections.ArrayList array)
        {
            IntPtr retVal;
            // The block size is Count times the record size; an empty list requests zero bytes and
            // the save loop writes nothing.
            retVal = Marshal.AllocHGlobal(array.Count * Marshal.SizeOf(typeof(ObdelixFormParam)));
            SaveObdelixFormParamArrayToExistsPtr(array, retVal);
            return retVal;
        }
        
        public static IntPtr NewPtr(ObdelixFormParam[] array)
        {
            IntPtr retVal;
            retVal = Marshal.AllocHGlobal(array.Length*Marshal.SizeOf(typeof(ObdelixFormParam)));
            SaveToExistsPtr(array, retVal);
            return retVal;
        }

        public static IntPtr NewPtr(ObdelixFormParam theStruct)
        {
            IntPtr retVal;
            retVal = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ObdelixFormParam)));
            // The record is written only if the allocation returned a non-zero pointer.
            SaveToExistsPtr(theStruct,retVal);
            return retVal;
        }

       public static void SaveToExistsPtr(ObdelixFormParam theStruct, IntPtr ptr)
        {
          // A zero pointer is skipped without error, so callers get no signal that nothing was
          // written.
          if (ptr != IntPtr.Zero)
          {
            Marshal.StructureToPtr(theStruct, ptr, false);
          }
        }

        public static WindowsAPI.WINDOWPOS PtrToWINDOWPOS(IntPtr ptr)
        {
            WindowsAPI.WINDOWPOS retVal = new WindowsAPI.WINDOWPOS();
            // The default value built on the line above is replaced by the structure read from
            // ptr.
            retVal = (WindowsAPI.WINDOWPOS)Marshal.PtrToStructure(ptr, typeof(WindowsAPI.WINDOWPOS));
            return retVal;
        }

        public static void SaveToExistsPtr(WindowsAPI.WINDOWPOS theStruct, IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                Marshal.StructureToPtr(theStruct, ptr, false);
            }
        }

        public static IntPtr NewPtr(WindowsAPI.WINDOWPOS theStruct)
        {
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WindowsAPI.WINDOWPOS)));
            // Unlike the ObdelixFormParam overload, this one writes straight away without checking
            // for a zero pointer.
            Marshal.StructureToPtr(theStruct, ptr, false);
            return ptr;
        }
    }
}
