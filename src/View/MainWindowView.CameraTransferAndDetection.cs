/*
 * Downloads files from a camera over PTP/MTP and detects the camera when it connects. The
 * device-facing methods take the syncPtpObject lock, and Monitor locks are reentrant, so nested
 * calls on one thread can go through, such as DetectDevice reaching PTP_EnumObjects through
 * GetDCIMFolderExistence. An image transfer reads the object's size, fetches it in
 * GETPARTIALOBJECT chunks into numbered files under g_TempImage, and then appends those files to
 * dstPath. Progress goes out through BackgroundWorker.ReportProgress. Cancellation is read from
 * CancellationPending and passed back through DoWorkEventArgs.Cancel, and deleteFile clears the
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using KeyMissionUtility.View;
using KeyMissionUtility.Utility;
using System.Runtime.ExceptionServices;
using DialogResult = System.Windows.Forms.DialogResult;

namespace KeyMissionUtility.View
{
	public partial class MainWindowView : System.Windows.Window, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Downloads one object into dstPath and advances a shared counter, iCount out of
		/// iRecCount, so that several objects can drive one progress bar. It returns 0 on success
		/// or when the object is empty, and 1 for an invalid handle. It returns -1 on cancellation
		/// or a failure it handles, and throws IOException for other object-info errors.
		/// </summary>
		private int PTP_TransferImageObject(uint objinfoId, string dstPath, object bgw_sender, DoWorkEventArgs bgw_e, BackgroundWorker bgwCamera, HandleCopyFileProgress frmLoading, int iRecCount, ref int iCount)
		{
			// Holds the device lock for the whole download and merge, so no other device operation
			// runs between the chunk requests.
			lock (syncPtpObject)
			{
				byte[] objectInfo = new byte[GlobelDefine.MAX_LEN];
				uint[] param = new uint[3]{objinfoId, 0, 0};
				uint result;
				XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETOBJECTINFO, param, 1, objectInfo, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
				// Only OK counts as success. INVALIDOBJECTHANDLE returns 1 with no files touched, and any other
				// code throws to the caller.
				if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
				{
					if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
					{
						return 1;
					}
					throw new IOException();
				}
				// Bytes 8 to 11 of the PTP ObjectInfo dataset hold the object's compressed size as
				// a little-endian 32-bit value. For example, the bytes C4 09 00 00 give 2500.
				uint objectSize = (uint)((int)objectInfo[8] + (int)checked((uint)objectInfo[9] << 8) + (int)checked((uint)objectInfo[10] << 16) + (int)checked((uint)objectInfo[11] << 24));
				// The object is split into whole chunks of IMAGE_MAX_LEN plus a remainder. For
				// example, with a chunk length of 1000 and a size of 2500, chunkCount is 2 and
				// remainderSize is 500.
				uint chunkCount = checked((uint)unchecked((long)objectSize / GlobelDefine.IMAGE_MAX_LEN));
				uint remainderSize = checked((uint)unchecked((long)objectSize % GlobelDefine.IMAGE_MAX_LEN));
				// Chunk files are named tmptransferfile0, tmptransferfile1 and so on, and the
				// remainder goes to tmptransferfileamari, all in g_TempImage.
				string path = g_TempImage + "\\tmptransferfile";
				// An empty object still uses one progress step, but no temporary file or dstPath
				// is created.
				if (objectSize == 0)
				{
					bgwCamera.ReportProgress(++iCount, iRecCount);
					return 0;
				}
				int chunkIndex = 0;
				checked
				{
					// One progress step is reported before each chunk request. With the merge
					// steps, a 2500-byte object in 1000-byte chunks reports 2 + 1 + 2 + 1 = 6
					// steps.
					while (chunkIndex < chunkCount)
					{
						bgwCamera.ReportProgress(++iCount, iRecCount);
						byte[] chunkData = new byte[GlobelDefine.IMAGE_MAX_LEN];
						// The offset is IMAGE_MAX_LEN times the chunk index, so chunk 2 of
						// 1000-byte chunks starts at 2000. Inside the checked block, an offset
						// above int.MaxValue throws OverflowException out of the method.
						int[] param2 = new int[3]
						{
							(int)objinfoId,
							(int)GlobelDefine.IMAGE_MAX_LEN * chunkIndex,
							(int)GlobelDefine.IMAGE_MAX_LEN
						};
						XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETPARTIALOBJECT, param2, 3, chunkData, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
						if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
						{
							// Returns without clearing the chunks saved so far and without setting
							// Cancel.
							if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
							{
								return 1;
							}
							// A failed chunk marks the worker as cancelled and empties the whole
							// temporary folder, including chunks already saved. It returns -1,
							// unlike the INVALIDOBJECTHANDLE case.
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
						BinaryWriter binaryWriter = new BinaryWriter(File.OpenWrite(path + chunkIndex));
						try
						{
							binaryWriter.Write(chunkData);
						}
						catch
						{
							// The retry loop only ends once the dialog call and the optional
							// second write finish without throwing. A throw inside the loop shows
							// the dialog again; No gives the transfer up.
							bool retry = true;
							while (retry)
							{
								try
								{
									// Starts at No, so a dialog that is never shown does not count
									// as a retry.
									DialogResult dialogResult = System.Windows.Forms.DialogResult.No;
									Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
									// showRetryDialog runs on the UI thread. From the worker
									// thread, Dispatcher.Invoke blocks until the user answers.
									if (dispatcher.CheckAccess())
									{
										dialogResult = showRetryDialog(Properties.Resources.M_837.ToString(), false);
									}
									else
									{
										Func<DialogResult> method = (Func<DialogResult>)delegate
										{
											return showRetryDialog(Properties.Resources.M_837.ToString(), false);
										};
										dialogResult = dispatcher.Invoke(method);
									}
									if (dialogResult == System.Windows.Forms.DialogResult.Yes)
									{
										binaryWriter.Write(chunkData);
									}
									else
									{
										// Without the chunk the file would be cut short.
										binaryWriter.Close();
										bgw_e.Cancel = true;
										deleteFile(g_TempImage);
										return -1;
									}
									retry = false;
								}
								catch
								{
								}
							}
						}
						finally
						{
							// This runs on every exit from the try, including the returns inside
							// the catch.
							binaryWriter.Close();
							binaryWriter.Dispose();
						}
						// Cancellation is only checked after a chunk is saved, so a request
						// already sent runs to the end.
						if (bgwCamera.CancellationPending)
						{
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
						chunkIndex++;
					}
					// Runs only when the size is not a whole multiple of IMAGE_MAX_LEN.
					if (remainderSize != 0)
					{
						bgwCamera.ReportProgress(++iCount, iRecCount);
						// The remainder request asks for exactly remainderSize bytes, starting at the
						// offset just past the last full chunk.
						byte[] remainderData = new byte[remainderSize];
						uint[] param3 = new uint[3]
						{
							objinfoId,
							(uint)(GlobelDefine.IMAGE_MAX_LEN * chunkCount),
							remainderSize
						};
						XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETPARTIALOBJECT, param3, 3, remainderData, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
						// Here INVALIDOBJECTHANDLE is not treated apart from other failures: any non-success code
						// cancels and clears the temporary folder.
						if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
						{
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
						// createDownLoadFile appends this file only if it exists, so an object
						// with no remainder skips it.
						BinaryWriter binaryWriter2 = new BinaryWriter(File.OpenWrite(path + "amari"));
						try
						{
							binaryWriter2.Write(remainderData);
						}
						catch
						{
							// Same retry dialog as for the full chunks.
							bool retry = true;
							while (retry)
							{
								try
								{
									DialogResult dialogResult2 = System.Windows.Forms.DialogResult.No;
									Dispatcher dispatcher2 = System.Windows.Application.Current.Dispatcher;
									if (dispatcher2.CheckAccess())
									{
										dialogResult2 = showRetryDialog(Properties.Resources.M_837.ToString(), false);
									}
									else
									{
										Func<DialogResult> method2 = (Func<DialogResult>)delegate
										{
											return showRetryDialog(Properties.Resources.M_837.ToString(), false);
										};
										dialogResult2 = dispatcher2.Invoke(method2);
									}
									if (dialogResult2 == System.Windows.Forms.DialogResult.Yes)
									{
										binaryWriter2.Write(remainderData);
									}
									else
									{
										binaryWriter2.Close();
										bgw_e.Cancel = true;
										deleteFile(g_TempImage);
										return -1;
									}
									retry = false;
								}
								catch
								{
								}
							}
						}
						finally
						{
							binaryWriter2.Close();
							binaryWriter2.Dispose();
						}
					}
					// These locals are passed by value. createDownLoadFile opens its own streams
					// in its parameters, and the locals stay null.
					FileStream writer = null;
					FileStream reader = null;
					FileStream readeramari = null;
					try
					{
						int mergeResult = createDownLoadFile(writer, reader, readeramari, bgw_e, bgwCamera, dstPath, path, chunkCount, iRecCount, ref iCount);
						// On -1 the merge has already set Cancel and cleared the temporary folder.
						if (mergeResult == -1)
						{
							return mergeResult;
						}
						// A result of -2 means the merge threw. The retry runs the whole merge
						// again from the kept chunk files into an emptied dstPath.
						if (mergeResult == -2)
						{
							bool retry = true;
							while (retry)
							{
								try
								{
									DialogResult dialogResult3 = System.Windows.Forms.DialogResult.No;
									Dispatcher dispatcher3 = System.Windows.Application.Current.Dispatcher;
									if (dispatcher3.CheckAccess())
									{
										dialogResult3 = showRetryDialog(Properties.Resources.M_837.ToString(), false);
									}
									else
									{
										Func<DialogResult> method3 = (Func<DialogResult>)delegate
										{
											return showRetryDialog(Properties.Resources.M_837.ToString(), false);
										};
										dialogResult3 = dispatcher3.Invoke(method3);
									}
									if (dialogResult3 == System.Windows.Forms.DialogResult.Yes)
									{
										// The merge opens dstPath in Append mode. Without this
										// delete, a retry would add its bytes after those of the
										// failed attempt.
										File.Delete(dstPath);
										mergeResult = createDownLoadFile(writer, reader, readeramari, bgw_e, bgwCamera, dstPath, path, chunkCount, iRecCount, ref iCount);
										// -2 keeps the loop going for another dialog. 0 ends the
										// loop and falls through to return 0. -1 is returned at
										// once.
										if (mergeResult != -2)
										{
											retry = false;
										}
										if (mergeResult != -1)
										{
											continue;
										}
										return mergeResult;
									}
									// A No answer clears the kept chunk files and returns -1.
									// Unlike the other failure paths, it leaves bgw_e.Cancel
									// unchanged.
									retry = false;
									deleteFile(g_TempImage);
									return -1;
								}
								catch (Exception)
								{
								}
							}
						}
					}
					catch (Exception)
					{
						// Returns without clearing the temporary folder.
						return -1;
					}
					return 0;
				}
			}
		}

		/// <summary>
		/// Appends every numbered chunk file, then the "amari" file, to dstPath in order, deleting
		/// the temporary files once all are copied. Returns 0 on success, -1 on cancellation and -2
		/// if any file operation throws.
		/// </summary>
		private int createDownLoadFile(FileStream writer, FileStream reader, FileStream readeramari, DoWorkEventArgs bgw_e, BackgroundWorker bgwCamera, string dstPath, string filename, uint repeat, int iRecCount, ref int iCount)
		{
			checked
			{
				try
				{
					// Append creates dstPath if it does not exist. FileShare.None keeps other
					// openers out until the merge closes it.
					writer = new FileStream(dstPath, FileMode.Append, FileAccess.Write, FileShare.None);
					// repeat is the number of full chunks, so the files read are filename0 to
					// filename(repeat-1).
					for (int i = 0; i < repeat; i++)
					{
						bgwCamera.ReportProgress(++iCount, iRecCount);
						reader = new FileStream(filename + i, FileMode.Open, FileAccess.Read);
						int dataByte;
						// Copies one byte at a time; FileStream's internal buffer batches the
						// actual disk reads and writes.
						while ((dataByte = reader.ReadByte()) != -1)
						{
							writer.WriteByte((byte)dataByte);
						}
						reader.Close();
						reader.Dispose();
						// On cancel, the bytes already appended stay in dstPath, while the
						// temporary folder is emptied.
						if (bgwCamera.CancellationPending)
						{
							writer.Close();
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
					}
					// This step is counted even when there is no remainder file, which keeps the
					// count at repeat + 1 merge steps.
					bgwCamera.ReportProgress(++iCount, iRecCount);
					if (File.Exists(filename + "amari"))
					{
						readeramari = new FileStream(filename + "amari", FileMode.Open, FileAccess.Read);
						int dataByte;
						while ((dataByte = readeramari.ReadByte()) != -1)
						{
							writer.WriteByte((byte)dataByte);
						}
						readeramari.Close();
						readeramari.Dispose();
					}
					writer.Close();
					writer.Dispose();
					// The chunk files stay until the whole merge is written, so a retry finds them.
					deleteFile(g_TempImage);
					return 0;
				}
				catch (Exception)
				{
					// reader only holds the last chunk stream opened. Earlier ones were closed in
					// the loop, and closing a stream again does nothing.
					if (writer != null)
					{
						writer.Close();
						writer.Dispose();
					}
					if (reader != null)
					{
						reader.Close();
						reader.Dispose();
					}
					if (readeramari != null)
					{
						readeramari.Close();
						readeramari.Dispose();
					}
					// The chunk files are left in place, so the caller can run the merge again.
					return -2;
				}
			}
		}

		/// <summary>
		/// A self-contained version of the download above. It counts its own progress from zero and
		/// sets the maximum of frmLoading's bar. It offers no retry dialogs and returns -1 on any
		/// merge failure.
		/// </summary>
		private int PTP_TransferImageObject(uint objinfoId, string dstPath, object bgw_sender, DoWorkEventArgs bgw_e, BackgroundWorker bgwCamera, HandleCopyFileProgress frmLoading)
		{
			lock (syncPtpObject)
			{
				byte[] objectInfo = new byte[GlobelDefine.MAX_LEN];
				uint[] param = new uint[3]{objinfoId, 0, 0};
				uint result;
				XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETOBJECTINFO, param, 1, objectInfo, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
				if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
				{
					if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
					{
						return 1;
					}
					throw new IOException();
				}
				uint objectSize = (uint)((int)objectInfo[8] + (int)checked((uint)objectInfo[9] << 8) + (int)checked((uint)objectInfo[10] << 16) + (int)checked((uint)objectInfo[11] << 24));
				uint chunkCount = checked((uint)unchecked((long)objectSize / GlobelDefine.IMAGE_MAX_LEN));
				uint remainderSize = checked((uint)unchecked((long)objectSize % GlobelDefine.IMAGE_MAX_LEN));
				int progress = 0;
				checked
				{
					// Allows for every chunk, the remainder and the final merge step. For 2
					// chunks, iMax is (2 + 1) * 2 = 6. With no remainder, only 5 steps are
					// reported.
					int iMax = (int)(chunkCount + 1) * 2;
					// BeginInvoke queues the change on the window's thread without waiting for it.
					frmLoading.Dispatcher.BeginInvoke(new Action(delegate
					{
						frmLoading.pbBar.Maximum = (double)iMax;
					}));
					// Unlike the other overload, an empty object is not returned early. The merge
					// still runs and creates an empty dstPath.
					string path = g_TempImage + "\\tmptransferfile";
					for (int i = 0; i < chunkCount; i++)
					{
						bgwCamera.ReportProgress(++progress);
						byte[] chunkData = new byte[GlobelDefine.IMAGE_MAX_LEN];
						int[] param2 = new int[3]
						{
							(int)objinfoId,
							(int)GlobelDefine.IMAGE_MAX_LEN * i,
							(int)GlobelDefine.IMAGE_MAX_LEN
						};
						XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETPARTIALOBJECT, param2, 3, chunkData, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
						if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
						{
							if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
							{
								return 1;
							}
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
						// A write failure here throws out of the method; there is no retry prompt.
						using (BinaryWriter binaryWriter = new BinaryWriter(File.OpenWrite(path + i)))
						{
							binaryWriter.Write(chunkData);
						}
						if (bgwCamera.CancellationPending)
						{
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
					}
					if (remainderSize != 0)
					{
						bgwCamera.ReportProgress(++progress);
						byte[] remainderData = new byte[remainderSize];
						uint[] param3 = new uint[3]
						{
							objinfoId,
							(uint)(GlobelDefine.IMAGE_MAX_LEN * chunkCount),
							remainderSize
						};
						XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETPARTIALOBJECT, param3, 3, remainderData, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
						if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
						{
							bgw_e.Cancel = true;
							deleteFile(g_TempImage);
							return -1;
						}
						using (BinaryWriter binaryWriter2 = new BinaryWriter(File.OpenWrite(path + "amari")))
						{
							binaryWriter2.Write(remainderData);
						}
					}
					FileStream fileStream = null;
					FileStream fileStream2 = null;
					FileStream fileStream3 = null;
					try
					{
						fileStream = new FileStream(dstPath, FileMode.Append, FileAccess.Write, FileShare.None);
						for (int j = 0; j < chunkCount; j++)
						{
							bgwCamera.ReportProgress(++progress);
							fileStream2 = new FileStream(path + j, FileMode.Open, FileAccess.Read);
							int dataByte;
							while ((dataByte = fileStream2.ReadByte()) != -1)
							{
								fileStream.WriteByte((byte)dataByte);
							}
							fileStream2.Close();
							fileStream2.Dispose();
							// Each chunk file is deleted as soon as it has been appended, so a
							// failed merge can't be run again from the files.
							File.Delete(path + j);
							if (bgwCamera.CancellationPending)
							{
								fileStream.Close();
								bgw_e.Cancel = true;
								deleteFile(g_TempImage);
								return -1;
							}
						}
						bgwCamera.ReportProgress(++progress);
						if (File.Exists(path + "amari"))
						{
							fileStream3 = new FileStream(path + "amari", FileMode.Open, FileAccess.Read);
							int dataByte;
							while ((dataByte = fileStream3.ReadByte()) != -1)
							{
								fileStream.WriteByte((byte)dataByte);
							}
							fileStream3.Close();
							fileStream3.Dispose();
							File.Delete(path + "amari");
						}
						fileStream.Close();
						fileStream.Dispose();
					}
					catch (Exception)
					{
						if (fileStream != null)
						{
							fileStream.Close();
							fileStream.Dispose();
						}
						if (fileStream2 != null)
						{
							fileStream2.Close();
							fileStream2.Dispose();
						}
						if (fileStream3 != null)
						{
							fileStream3.Close();
							fileStream3.Dispose();
						}
						// Returns -1 with bgw_e.Cancel unchanged, and the chunks already merged
						// are gone.
						return -1;
					}
					return 0;
				}
			}
		}

		/// <summary>
		/// Deletes only the files directly inside path; subfolders and the folder itself stay.
		/// Errors are swallowed, so an exception ends the loop and later files stay.
		/// </summary>
		private void deleteFile(string path)
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				foreach (FileInfo fileInfo in directoryInfo.GetFiles())
				{
					fileInfo.Delete();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Fetches the thumbnail into the caller's data buffer and saves it to dstPath through
		/// SaveCameraThumbnail. It returns 0 on success and 1 for any other response.
		/// </summary>
		private int PTP_TransferThumnailObject(uint objinfoId, ref string dstPath, byte[] data)
		{
			lock (syncPtpObject)
			{
				int[] param = new int[3]{(int)objinfoId, 0, 0};
				uint result;
				XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETTHUMB, param, 1, data, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
				// While the reply is INVALIDOBJECTHANDLE, the thumbnail request is sent again with no delay or
				// limit. Only a success answer is saved.
				if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
				{
					while (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
					{
						int[] param2 = new int[3]{(int)objinfoId, 0, 0};
						XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETTHUMB, param2, 1, data, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out result);
					}
				}
				if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
				{
					return 1;
				}
				SaveCameraThumbnail(data, dstPath);
				return 0;
			}
		}

		/// <summary>
		/// ALLIMAGES acts as a group of three format codes: EXIF image, MP4 and MPEG. ASSOCIATION,
		/// which is a folder in PTP, matches only itself. Any other requested type matches nothing.
		/// </summary>
		private static bool PTP_IsMatchedFormatType(ushort ptpObjType, MTP_FORMATCODE type)
		{
			lock (syncPtpObject)
			{
				switch (type)
				{
				case MTP_FORMATCODE.MTP_FORMATCODE_ALLIMAGES:
					return ptpObjType == (ushort)MTP_FORMATCODE.MTP_FORMATCODE_IMAGE_EXIF || ptpObjType == (ushort)MTP_FORMATCODE.MTP_FORMATCODE_MP4 || ptpObjType == (ushort)MTP_FORMATCODE.MTP_FORMATCODE_MPEG;
				case MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION:
					return ptpObjType == (ushort)MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION;
				default:
					return false;
				}
			}
		}

		/// <summary>
		/// Adds to ret every child of parentObjId whose format matches type. It returns 0 on
		/// success, -1 when the device is not marked for settings, and 1 when the device looks lost
		/// or a handle is invalid.
		/// </summary>
		public static int PTP_EnumObjects(uint parentObjId, MTP_FORMATCODE type, List<PTP_ObjectInfo> ret)
		{
			lock (syncPtpObject)
			{
				try
				{
					if (!m_bConnectDeviceForSetting)
					{
						// This only replaces the local parameter, so the caller's list is left
						// unchanged.
						ret = new List<PTP_ObjectInfo>();
						return -1;
					}
					byte[] handles = new byte[GlobelDefine.MAX_LEN];
					// In PTP's GetObjectHandles, storage 0xFFFFFFFF means all storages and format
					// 0 means any format. A parent of 0xFFFFFFFF means the root level.
					uint[] param = new uint[3]
					{
						uint.MaxValue,
						0,
						parentObjId
					};
					uint result;
					XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETOBJECTHANDLES, param, 3, handles, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
					// Only a zero result marks the connection as lost. Both flags are cleared and
					// 1 is returned.
					if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK && result == 0)
					{
						m_bConnectDevice = false;
						m_bConnectDeviceForSetting = false;
						return 1;
					}
					byte[] objectInfo = new byte[GlobelDefine.MAX_LEN];
					checked
					{
						// The handle array starts with a 32-bit count, followed by the handles. A
						// count of 2 reads handles at offsets 4 and 8. A count larger than the
						// buffer makes BitConverter throw, which the catch below handles.
						for (int i = 1; i <= BitConverter.ToUInt32(handles, 0); i++)
						{
							uint objInfoId = BitConverter.ToUInt32(handles, i * 4);
							uint[] param2 = new uint[3]
							{
								objInfoId,
								0,
								0
							};
							XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETOBJECTINFO, param2, 1, objectInfo, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
							if (result != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
							{
								if (result == (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE)
								{
									return 1;
								}
								// This IOException is caught below, so it also clears both
								// connection flags.
								throw new IOException();
							}
							// Bytes 4 to 5 of ObjectInfo hold the object format code.
							ushort ptpObjType = BitConverter.ToUInt16(objectInfo, 4);
							if (PTP_IsMatchedFormatType(ptpObjType, type))
							{
								// When 1 is returned partway through, the objects found up to that
								// point stay in ret.
								ret.Add(new PTP_ObjectInfo(ref objectInfo, objInfoId));
							}
						}
					}
				}
				catch
				{
					// Any exception during enumeration is treated as a lost device.
					m_bConnectDevice = false;
					m_bConnectDeviceForSetting = false;
					return 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Whether the chosen camera's card holds a DCIM folder at its top level; only then can
		/// its files be browsed.
		/// </summary>
		private bool GetDCIMFolderExistence()
		{
			List<PTP_ObjectInfo> list = new List<PTP_ObjectInfo>();
			// uint.MaxValue as the parent lists the root level. The return code is ignored, so a
			// failed enumeration leaves the list empty and the answer is false.
			PTP_EnumObjects(uint.MaxValue, MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION, list);
			// The match is exact and case-sensitive.
			return list.Exists(x => x.FileName == "DCIM");
		}

		/// <summary>
		/// Searches depth-first for the first image that PTP_TransferObject returns 0 for, and
		/// writes it to outputPath. It returns 1 when one is found, 0 when none is, and -1 on an
		/// exception.
		/// </summary>
		private int PTP_GetFirstPicture(uint parentObjId, ref string outputPath)
		{
			List<PTP_ObjectInfo> list = new List<PTP_ObjectInfo>();
			try
			{
				// If a folder has images and none of them transfers, the method returns 0 without
				// looking in its subfolders.
				if (PTP_EnumObjects(parentObjId, MTP_FORMATCODE.MTP_FORMATCODE_ALLIMAGES, list) == 0 && list.Count > 0)
				{
					for (int i = 0; i < list.Count; i++)
					{
						PTP_ObjectInfo pTP_ObjectInfo = list[i];
						if (0 == PTP_TransferObject(ref pTP_ObjectInfo, ref outputPath))
						{
							return 1;
						}
					}
				}
				else if (PTP_EnumObjects(parentObjId, MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION, list) == 0 && list.Count > 0)
				{
					for (int j = 0; j < list.Count; j++)
					{
						// A child result of -1 is not above 0, so the search moves on to the next
						// folder.
						if (0 < PTP_GetFirstPicture(list[j].Id, ref outputPath))
						{
							return 1;
						}
					}
				}
			}
			catch (Exception)
			{
				return -1;
			}
			return 0;
		}

		public static unsafe string GetRegistryProperty(IntPtr PnPHandle, ref SetupAPI.SP_DEVINFO_DATA DeviceInfoData, SetupAPI.RegPropertyType Property)
		{
			int requiredSize = 0;
			SetupAPI.DATA_BUFFER buffer = default(SetupAPI.DATA_BUFFER);
			// 1024 is passed as the buffer size. The call's return value and requiredSize are not
			// examined, and the Buffer field is returned as it is.
			SetupAPI.SetupDiGetDeviceRegistryProperty(PnPHandle, ref DeviceInfoData, Property, null, ref buffer, 1024, ref requiredSize);
			return buffer.Buffer;
		}

		/// <summary>
		/// Does nothing once m_bConnectDevice is set. Otherwise it looks for a camera with one of
		/// the three accepted names and selects it. It reads the camera's version and serial
		/// number, and registers for events only when the card has a DCIM folder.
		/// </summary>
		public void DetectDevice(bool isFirstCheck, IntPtr lparam)
		{
			lock (syncPtpObject)
			{
				checked
				{
					if (!m_bConnectDevice)
					{
						uint deviceCount = 0u;
						int ret = -1;
						// Polls up to 100 times, 10 ms apart, until the enumeration succeeds and
						// finds at least one device.
						for (int i = 0; i < 100; i++)
						{
							ret = XcEnumerateAllDevices(-1, ref deviceCount);
							if (ret == 0 && deviceCount > 0)
							{
								break;
							}
							Thread.Sleep(10);
						}
						if (ret == 0 && deviceCount > 0)
						{
							// Each device name takes a 512-byte slot in the allocated block.
							IntPtr deviceNames = Marshal.AllocHGlobal(512 * (int)deviceCount);
							ret = XcEnumerateAllDevices_2(deviceCount, deviceNames);
							if (ret >= 0)
							{
								uint deviceIndex = 0u;
								int nameOffset = 0;
								while (deviceIndex < deviceCount)
								{
									// Reads the name slot at this offset up to its terminating
									// null character.
									string name = Marshal.PtrToStringAuto(deviceNames + nameOffset);
									if (GlobelDefine.DeviceName.Equals(name) || GlobelDefine.DeviceNameB.Equals(name) || GlobelDefine.DeviceNameA.Equals(name))
									{
										// If the device can't be chosen, the search goes on with
										// the next name.
										ret = XcChooseDevice(deviceIndex);
										if (ret >= 0)
										{
											// The same as the branch below, except that
											// m_deviceName_first is cleared here so it matches
											// only once.
											if (name.Equals(m_deviceName_first))
											{
												// This must be set before GetDCIMFolderExistence,
												// because PTP_EnumObjects returns -1 without asking
												// the device while it is false.
												m_bConnectDeviceForSetting = true;
												m_bConnectDevice = GetDCIMFolderExistence();
												// A device reporting DeviceNameA is recorded as
												// DeviceNameB.
												if (GlobelDefine.DeviceNameA.Equals(name))
												{
													m_deviceName = GlobelDefine.DeviceNameB;
												}
												else
												{
													m_deviceName = name;
												}
												byte[] deviceInfoData = new byte[GlobelDefine.MAX_LEN];
												int[] param = new int[3];
												uint result;
												// The GETDEVICEINFO result is not checked before the
												// buffer is parsed.
												XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param, 0, deviceInfoData, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
												PTP_DeviceInfo deviceInfo = new PTP_DeviceInfo(ref deviceInfoData);
												DeviceVersion = deviceInfo.DeviceVersion;
												m_deviceName_first = string.Empty;
												m_SerialNumber = deviceInfo.SerialNumber;
												// Stops at the first device that matches and can be
												// chosen.
												break;
											}
											m_bConnectDeviceForSetting = true;
											m_bConnectDevice = GetDCIMFolderExistence();
											if (GlobelDefine.DeviceNameA.Equals(name))
											{
												m_deviceName = GlobelDefine.DeviceNameB;
											}
											else
											{
												m_deviceName = name;
											}
											byte[] deviceInfoData2 = new byte[GlobelDefine.MAX_LEN];
											int[] param2 = new int[3];
											uint result2;
											XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param2, 0, deviceInfoData2, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result2);
											PTP_DeviceInfo deviceInfo2 = new PTP_DeviceInfo(ref deviceInfoData2);
											DeviceVersion = deviceInfo2.DeviceVersion;
											m_SerialNumber = deviceInfo2.SerialNumber;
											break;
										}
									}
									deviceIndex++;
									nameOffset += 512;
								}
							}
							// The names have already been copied into managed strings, so the
							// native block can be freed here.
							Marshal.FreeHGlobal(deviceNames);
							if (m_bConnectDevice)
							{
								myCameraConnectCallBack = eventCallback;
								XcRegisterForCallback(myCameraConnectCallBack, CALL_TYPE.EVENT_CALL);
								XcRegisterForEventNotifications();
								Camera_Enable(isFirstCheck);
							}
							else
							{
								// m_bConnectDeviceForSetting keeps the value set in the loop, so a
								// camera without a DCIM folder stays available for settings.
								m_bConnectDevice = false;
								XcUnRegisterForCallback();
								XcUnregisterForEventNotifications();
							}
						}
						else
						{
							// No device was found: both flags are cleared and event delivery is
							// unregistered.
							m_bConnectDevice = false;
							m_bConnectDeviceForSetting = false;
							XcUnRegisterForCallback();
							XcUnregisterForEventNotifications();
						}
					}
				}
			}
		}

		/// <summary>
		/// The same detection as DetectDevice, but it never registers or unregisters the event
		/// callback or event notifications.
		/// </summary>
		public void DetectDeviceAgain(bool isFirstCheck, IntPtr lparam)
		{
			lock (syncPtpObject)
			{
				checked
				{
					if (!m_bConnectDevice)
					{
						uint deviceCount = 0u;
						int ret = -1;
						for (int i = 0; i < 100; i++)
						{
							ret = XcEnumerateAllDevices(-1, ref deviceCount);
							if (ret == 0 && deviceCount > 0)
							{
								break;
							}
							Thread.Sleep(10);
						}
						if (ret == 0 && deviceCount > 0)
						{
							IntPtr deviceNames = Marshal.AllocHGlobal(512 * (int)deviceCount);
							ret = XcEnumerateAllDevices_2(deviceCount, deviceNames);
							if (ret >= 0)
							{
								uint deviceIndex = 0u;
								int nameOffset = 0;
								while (deviceIndex < deviceCount)
								{
									string name = Marshal.PtrToStringAuto(deviceNames + nameOffset);
									if (GlobelDefine.DeviceName.Equals(name) || GlobelDefine.DeviceNameB.Equals(name) || GlobelDefine.DeviceNameA.Equals(name))
									{
										ret = XcChooseDevice(deviceIndex);
										if (ret >= 0)
										{
											// The first-match branch, which clears
											// m_deviceName_first just as in DetectDevice.
											if (name.Equals(m_deviceName_first))
											{
												m_bConnectDeviceForSetting = true;
												m_bConnectDevice = GetDCIMFolderExistence();
												if (GlobelDefine.DeviceNameA.Equals(name))
												{
													m_deviceName = GlobelDefine.DeviceNameB;
												}
												else
												{
													m_deviceName = name;
												}
												byte[] deviceInfoData = new byte[GlobelDefine.MAX_LEN];
												int[] param = new int[3];
												uint result;
												XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param, 0, deviceInfoData, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result);
												PTP_DeviceInfo deviceInfo = new PTP_DeviceInfo(ref deviceInfoData);
												DeviceVersion = deviceInfo.DeviceVersion;
												m_deviceName_first = string.Empty;
												m_SerialNumber = deviceInfo.SerialNumber;
												break;
											}
											m_bConnectDeviceForSetting = true;
											m_bConnectDevice = GetDCIMFolderExistence();
											if (GlobelDefine.DeviceNameA.Equals(name))
											{
												m_deviceName = GlobelDefine.DeviceNameB;
											}
											else
											{
												m_deviceName = name;
											}
											byte[] deviceInfoData2 = new byte[GlobelDefine.MAX_LEN];
											int[] param2 = new int[3];
											uint result2;
											XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param2, 0, deviceInfoData2, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out result2);
											PTP_DeviceInfo deviceInfo2 = new PTP_DeviceInfo(ref deviceInfoData2);
											DeviceVersion = deviceInfo2.DeviceVersion;
											m_SerialNumber = deviceInfo2.SerialNumber;
											break;
										}
									}
									deviceIndex++;
									nameOffset += 512;
								}
							}
							Marshal.FreeHGlobal(deviceNames);
							// Enables the camera without registering for events.
							if (m_bConnectDevice)
							{
								Camera_Enable(isFirstCheck);
							}
							else
							{
								m_bConnectDevice = false;
							}
						}
						else
						{
							// Both flags are cleared, but the event registration is left as it
							// was.
							m_bConnectDevice = false;
							m_bConnectDeviceForSetting = false;
						}
					}
				}
			}
		}
	}
}
