/*
 * Wraps one camera frame in NV21 layout with its size and rotation, and derives from it, on
 * demand, a contrast figure and an 8-bit luma crop of the countermark region. The contrast is
 * computed once by getContrastMeasurement, which also fills the luma buffer; getCountermarkLuma,
 * getCountermarkBitmap, applyFilter and CompareTo each call it first, so whichever runs first pays
 * the cost. Each conversion runs either in managed BitmapUtil code or, when the native library is
 * loaded, through unmanaged buffers that are copied in, processed, copied back and freed. Jobs
 * sort by contrast and can write their frame to public storage as a PNG or as raw bytes behind a
 * size header.
 */
using System;

using Android.Graphics;
using Android.OS;
using Android.Util;

using uk.co.dalledor.android.countermark.comms.commands;
using uk.co.dalledor.android.countermark.diag;
using uk.co.dalledor.android.countermark.util;
using System.IO;

namespace uk.co.dalledor.android.countermark.analysis
{
    /**
     * Holds all required information about an AnalysisJob for use by the analysis queue and as a polymorphic type in generic HandlerThreads
     */
    public class AnalysisJob : Java.Lang.Object, System.IComparable<AnalysisJob>
    {
        private static readonly string TAG = "AnalysisJob";
        
        /// <summary>
        /// Raw frame bytes, kept in sensor orientation; only the Bitmap copies built from them
        /// reflect mOrientation.
        /// </summary>
        private readonly byte[]	mData;
        private readonly int	mWidth;
        private readonly int	mHeight;
        /// <summary>
        /// Rotation in degrees; getBitmap rotates only when it is non-zero, and the constructor
        /// swaps the frame dimensions when it is an odd multiple of 90.
        /// </summary>
        private readonly int	mOrientation;
        
        /// <summary>
        /// Countermark region in rotated coordinates; only its Top, Bottom, width and height are
        /// used, and crops always start at x 0.
        /// </summary>
        private readonly Rect mCountermarkFrame;
        /// <summary>
        /// -1 means not yet measured; getContrastMeasurement replaces it on its first call.
        /// </summary>
        private long mContrastMeasurement = -1;
        private byte[] mCountermarkLuma;		// 8-bit per pixel luma of the unrotated countermark image data
        private Bitmap mCountermarkBitmap;	    // an 8-bit greyscale representation of mCountermarkLuma
        private Bitmap mCountermarkBitmapDisplay;

        /// <summary>
        /// Starts as greyscale; applyFilter replaces it even when it leaves the luma untouched.
        /// </summary>
        private ImageFilter mFilter = new ImageFilter(ImageFilter.IMAGE_FILTER_GREYSCALE);
        private CommandResult mResult;

        public AnalysisJob(byte[] data, int width, int height, int orientation)
        {
            mData = data;
            mWidth = width;
            mHeight = height;
            mOrientation = orientation;

            // needed for landscape analysis
            // measurement model rotated
            // camera image not
            if (orientation % 180 != 0)
            {
                // For 90 or 270 the height is passed as the width, so a 640x480 frame is laid out
                // as 480 wide and 640 tall to match the rotated bitmap.
                mCountermarkFrame = Util.getCountermarkFrame(height, width);
            }
            else
            {
                mCountermarkFrame = Util.getCountermarkFrame(width, height);
			}

			if(CTC.DEBUG_VERBOSE)
				Log.Debug(TAG, ToString());
		}
        
        /// <summary>
        /// Lazily computes the contrast once and, as a side effect, fills mCountermarkLuma with
        /// frame width times frame height bytes; later calls return the cached value.
        /// </summary>
        public long getContrastMeasurement()
        {
            if(mContrastMeasurement == -1)
            {
                // The buffer is sized from the frame before either path writes into it.
                mCountermarkLuma = new byte[mCountermarkFrame.Width() * mCountermarkFrame.Height()];

                if(!BitmapUtil.isNativeLibraryLoaded())
                {
                    mContrastMeasurement = BitmapUtil.getContrastAndLuma(mData, mWidth, mHeight, mOrientation,
                                                                            mCountermarkLuma, mCountermarkFrame.Top, mCountermarkFrame.Bottom);
                }
                else
                {
                    // The native path works on unmanaged copies: the frame is copied in, the luma
                    // result is copied back into mCountermarkLuma, and both blocks are freed.
                    nint countermarkData = System.Runtime.InteropServices.Marshal.AllocHGlobal(mData.Length);
                    nint countermarkLuma = System.Runtime.InteropServices.Marshal.AllocHGlobal(mCountermarkLuma.Length);

                    System.Runtime.InteropServices.Marshal.Copy(mData, 0, countermarkData, mData.Length);

                    mContrastMeasurement = BitmapUtil.nativeGetContrastAndLuma(Android.Runtime.JNIEnv.Handle,
                                            System.IntPtr.Zero, countermarkData, mWidth, mHeight, mOrientation, countermarkLuma, mCountermarkFrame.Top, mCountermarkFrame.Bottom );

                    System.Runtime.InteropServices.Marshal.Copy( countermarkLuma, mCountermarkLuma, 0, mCountermarkLuma.Length);

                    System.Runtime.InteropServices.Marshal.FreeHGlobal(countermarkData);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(countermarkLuma);

                    countermarkData = System.IntPtr.Zero;
                    countermarkLuma = System.IntPtr.Zero;
                }
            }
            
            return mContrastMeasurement;
        }
        
        /// <summary>
        /// Expands the NV21 frame to one ARGB int per pixel, builds a full-size bitmap and then
        /// rotates it by mOrientation.
        /// </summary>
        private Bitmap getBitmap()
        {
            int[] colors = new int[mWidth * mHeight];
            if (!BitmapUtil.isNativeLibraryLoaded())
            {
                BitmapUtil.convertNV21ToARGB(colors, mData, mWidth, mHeight);
            }
            else
            {
                nint dataNative = System.Runtime.InteropServices.Marshal.AllocHGlobal(mData.Length);
                // Size in bytes is 4 per int times the pixel count, e.g. 640x480 needs 1,228,800
                // bytes.
                nint colorsNative = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf<int>(colors[0]) * colors.Length);

                System.Runtime.InteropServices.Marshal.Copy(mData, 0, dataNative, mData.Length);

                BitmapUtil.nativeConvertNV21ToARGB(Android.Runtime.JNIEnv.Handle, System.IntPtr.Zero, colorsNative, dataNative,
                                                    mWidth, mHeight, colors.Length, mData.Length);

                System.Runtime.InteropServices.Marshal.Copy(colorsNative, colors, 0, colors.Length);

                System.Runtime.InteropServices.Marshal.FreeHGlobal(dataNative);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(colorsNative);

                dataNative = System.IntPtr.Zero;
                colorsNative = System.IntPtr.Zero;
            }

            Bitmap bitmap = Bitmap.CreateBitmap(colors, mWidth, mHeight, Bitmap.Config.Argb8888);
            if (mOrientation != 0)
            {
                bitmap = BitmapUtil.rotateBitmap(bitmap, mOrientation);
            }


            return bitmap;
        }
        
        /// <summary>
        /// Crops the rotated colour frame to the countermark band, starting at x 0 and y
        /// mCountermarkFrame.Top; the frame is decoded afresh on each call.
        /// </summary>
        public Bitmap getColourCountermark() {
        	
            return Bitmap.CreateBitmap( getBitmap(), 0, mCountermarkFrame.Top, mCountermarkFrame.Width(), mCountermarkFrame.Height());
        }
        
        public Bitmap getFaceBitmap()
        {
            return getBitmap();
        }
        
        /// <summary>
        /// Until setCountermarkBitmap stores a bitmap, this builds a new greyscale bitmap from the
        /// luma on every call; after that it returns the stored one.
        /// </summary>
        public Bitmap getCountermarkBitmap()
        {
            if(mCountermarkBitmap == null && getContrastMeasurement() != -1 && mCountermarkLuma != null)
            {
                return BitmapUtil.createBitmapFromLuma(mCountermarkLuma, mCountermarkFrame.Width(), mCountermarkFrame.Height());
            }
            else
            {
                return mCountermarkBitmap;
            }
        }

        public Bitmap getDisplayCountermarkBitmap()
        {
            return mCountermarkBitmapDisplay;
        }

        public void setCountermarkBitmap(Bitmap bitmap)
        {
            mCountermarkBitmap = bitmap;
        }

        public void setDisplayCountermarkBitmap(Bitmap bitmap)
        {
            mCountermarkBitmapDisplay = bitmap;
        }
        
        /// <summary>
        /// Returns null only when the measurement is still -1 after computing; after applyFilter
        /// the buffer holds filtered values.
        /// </summary>
        public byte[] getCountermarkLuma()
        {
            if(getContrastMeasurement() != -1)
            {
                return mCountermarkLuma;
            }
            else
            {
                return null;
            }
        }
        
        public int getCountermarkWidth()
        {
            return mCountermarkFrame.Width();
        }
        
        public int getCountermarkHeight()
        {
            return mCountermarkFrame.Height();
        }

        public void setResult(CommandResult result)
        {
            mResult = result;
        }

        public CommandResult getResult()
        {
            return mResult;
        }

        /// <summary>
        /// Orders jobs by ascending contrast using the sign of the difference, e.g. 120 against 80
        /// gives 1.
        /// </summary>
        public int CompareTo(AnalysisJob job)
        {
            return Java.Lang.Long.Signum(getContrastMeasurement() - job.getContrastMeasurement());
        }
        
        public override string ToString()
        {
            return System.String.Concat(mData.Length, ":", mWidth, ":", mHeight, ":", mOrientation, ":", mCountermarkFrame.Width(), ":", mCountermarkFrame.Height());
        }

        /// <summary>
        /// Records the filter, then, for any non-greyscale filter with the native library loaded,
        /// replaces mCountermarkLuma with a filtered monochrome version of the colour crop. The
        /// getContrastMeasurement call in the condition ensures the first measurement has already
        /// filled the buffer, so it cannot later overwrite the filtered data.
        /// </summary>
        public void applyFilter(ImageFilter filter)
        {
            mFilter = filter;
            string filterName = filter.getFilterName();
            int filterValue = ImageFilter.ImageFilterConvert[filterName];
            if(filterValue != ImageFilter.IMAGE_FILTER_GREYSCALE_VAL && getContrastMeasurement() != -1 && BitmapUtil.isNativeLibraryLoaded())
            {
                Bitmap countermarkBitmap = getColourCountermark();
                mCountermarkLuma = new byte[countermarkBitmap.Width * countermarkBitmap.Height];

                nint countermarkLuma = System.Runtime.InteropServices.Marshal.AllocHGlobal(mCountermarkLuma.Length);

                BitmapUtil.nativeFilterMonochromeData(Android.Runtime.JNIEnv.Handle,
                                                        System.IntPtr.Zero,
                                                        countermarkBitmap.Handle,
                                                        filterName,
                                                        countermarkLuma,
                                                        mCountermarkLuma.Length);

                System.Runtime.InteropServices.Marshal.Copy(countermarkLuma, mCountermarkLuma, 0, mCountermarkLuma.Length);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(countermarkLuma);
                countermarkLuma = System.IntPtr.Zero;
            }
        }

        public ImageFilter getFilter() 
        {
            return mFilter;
        }

        /// <summary>
        /// Writes the full rotated frame as name plus index plus .png into the public Pictures
        /// folder, e.g. face_test3.png; any exception is swallowed and reported as false.
        /// </summary>
        public bool saveImage(int index, string name = "face_test")
        {
			try {

				Bitmap face = getBitmap();

				string fileName = name + index + ".png";

				FileStream stream = new FileStream(
							System.IO.Path.Combine(Android.OS.Environment
												.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures)
												.AbsolutePath.ToString(), fileName),
							FileMode.Create);

				// PNG is lossless, so the quality argument 80 has no effect on the output.
				if (face.Compress(Bitmap.CompressFormat.Png, 80, stream))
				{
					stream.Close();
					return true;
				}
				else
				{
					stream.Close();
					return false;
				}
			}
			catch {
				if(CTC.DEBUG)
					Log.Warn(TAG, "Cannot save face image to mobile.");
			}

			return false;
        }

        /// <summary>
        /// Writes the raw frame behind a 6-byte header of three little-endian 16-bit values: width,
        /// height, orientation. Only IOException is caught; other failures propagate to the caller.
        /// </summary>
        public bool saveTestData(string dataName)
        {
			try {

				byte[] newdata = new byte[mData.Length + 6];
				System.Array.Copy(mData, 0, newdata, 6, mData.Length);

				// Example: width 1280 (0x500) stores 0x00 then 0x05; values above 65535 lose their
				// upper bits.
				newdata[0] = (byte)(mWidth & 0xff);         // Width low
				newdata[1] = (byte)((mWidth >> 8) & 0xff);   // Width high

				newdata[2] = (byte)(mHeight & 0xff);        // Height low
				newdata[3] = (byte)((mHeight >> 8) & 0xff);  // Height high

				newdata[4] = (byte)(mOrientation & 0xff);    // Orientation low
				// Orientation 270 (0x10E) stores 0x0E then 0x01.
				newdata[5] = (byte)((mOrientation >> 8) & 0xff);    // Orientation high


				File.WriteAllBytes(System.IO.Path.Combine(Android.OS.Environment
												.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads)
												.AbsolutePath.ToString(), dataName),
												newdata);
				return true;
			}
			catch (IOException ex)
			{
				if (CTC.DEBUG)
					Log.Warn(TAG, ex.ToString());
			}

			return false;
        }
        
    }
}
