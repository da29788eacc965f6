/*
 * Copies selected camera objects to a local folder and deletes selected files from the camera or
 * from a local folder. Each task runs on a BackgroundWorker while a modal HandleCopyFileProgress
 * window is shown. That window's Loaded event starts the worker, so all handlers are wired before
 * ShowDialog. For downloads, the worker writes each object to a tmp_ file under g_TempOutputPath
 * or copies a cached copy. The completed handler then backs up an existing destination as .bak,
 * moves the temp into place, and offers retry or rollback through saveTempFile, fileBackUp,
 * fileRollBack and retryFileMove. Workers report their outcome as integer codes in e.Result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Security.Permissions;
using System.Windows.Forms;
using sts = System.Threading;
using KeyMissionUtility.Utility;

using KeyMissionUtility.Properties;
using ReadOnly = System.IO.FileAttributes;
using Screen = System.Windows.Forms.Screen;
using TextBox = System.Windows.Controls.TextBox;
using Color = System.Windows.Media.Color;
using Size = System.Windows.Size;
using Graphics = System.Drawing.Graphics;
using Color1 = System.Drawing.Color;
using Brushes = System.Windows.Media.Brushes;
using Rectangle = System.Drawing.Rectangle;
using System.Security.AccessControl;

namespace KeyMissionUtility.View
{
	/// <summary>
	/// Interaction logic for MainWindowView.xaml
	/// </summary>
	public partial class MainWindowView : Window
	{
		/// <summary>
		/// Downloads each selected camera object. When blnMulti is true, pathFolder is a folder and
		/// each entry's Name is appended; otherwise pathFolder is the full destination file path.
		/// The call blocks in ShowDialog until a handler closes the progress window.
		/// </summary>
		private void Downloadfile(List<LVData> lstPTP_ObjectInfoSelected, string pathFolder, bool blnMulti)
		{
			int iMax = 0;
			int iRecCount = 0;
			int iCount = 0;
			// Sum of the object sizes. It becomes the progress bar maximum and the divisor for the
			// percentage text.
			int max_size = 0;
			// Shared by the worker loop, the DownLoadTmpFile lambda and the completed handler; the
			// loop sets it before each lambda call.
			string fullPathFileName = string.Empty;
			HandleCopyFileProgress frmLoading = new HandleCopyFileProgress();
			BackgroundWorker bw = new BackgroundWorker();
			bw.WorkerReportsProgress = true;

			bw.WorkerSupportsCancellation = true;
			bw.WorkerReportsProgress = true;
			// Count of leading entries whose temp file the worker already copied to its
			// destination; the completed handler starts moving files at this index.
			int globalindex = 0;
			// Set to 1 after the first failed direct copy, so that entry and all later new files
			// stay as temps for the completed handler.
			int globalflag = 0;
			bw.DoWork += delegate (object sender, DoWorkEventArgs e)
			{
				{
					string new_file = string.Empty;
					string tmpFileName = string.Empty;
					string bakName = string.Empty;
					List<string> tmpFileNameList = new List<string>();
					try
					{
						for (int i = 0; i < lstPTP_ObjectInfoSelected.Count; i++)
						{
							// fullPathFileName is still empty here, because the download loop
							// below sets it.
							max_size += PTP_TransferImageObject_GetSize(lstPTP_ObjectInfoSelected[i].FileId, fullPathFileName);
						}
						iMax = max_size;
						// The progress bar belongs to the UI thread, so it is set through its
						// Dispatcher; a zero total leaves the int.MaxValue maximum set in Loaded.
						frmLoading.Dispatcher.BeginInvoke(new System.Action(() =>
						{

							if (iMax != 0)
							{
								frmLoading.pbBar.Maximum = iMax;
							}
						}));
					}
					catch (Exception ex) { e.Result = 4; return; }
					if (m_deviceName == string.Empty) //20180703
					{
						e.Result = 4;
						return;
					}

					// Code 1 means no failure; later steps overwrite it with 3 (stopped) or 4
					// (error).
					e.Result = 1;
					// Returns true to go on to the next entry and false to stop the loop. isSave
					// is true when the destination exists and the user chose to overwrite: the
					// temp then stays for the completed handler to back up and move. With isSave
					// false, the temp is copied straight to the destination.
					Func<LVData, bool, bool> DownLoadTmpFile = (lvData, isSave) =>
					{
						// A cached copy named FileId_Name in globalPathFolderCameraLocal is copied
						// without a device transfer.
						if (IsExistsFileInCameraLocal((lvData.FileId + "_" + lvData.Name), globalPathFolderCameraLocal))
							File.Copy(globalPathFolderCameraLocal + "\\" + lvData.FileId + "_" + lvData.Name, fullPathFileName, isSave);
						else
						{
							new_file = Path.GetFileName(fullPathFileName);
							// Temp names come from the destination file name: a destination A.JPG
							// gives tmp_A.JPG and A.JPG.bak under g_TempOutputPath, the same names
							// the completed handler rebuilds.
							tmpFileName = g_TempOutputPath + "\\tmp_" + new_file;
							bakName = g_TempOutputPath + "\\" + new_file + ".bak";
							tmpFileNameList.Add(tmpFileName);
							tmpFileNameList.Add(bakName);
							//Delete Back File
							if (File.Exists(bakName))
							{
								File.Delete(bakName);
							}
							// The transfer appends to the temp file, so one left by an earlier
							// download of the same name goes first.
							if (File.Exists(tmpFileName))
							{
								File.Delete(tmpFileName);
							}
							int result;
							try
							{
								// iCount is passed by ref, so its running value carries from one
								// entry to the next; iRecCount is the 1-based number of the
								// current entry.
								result =
								  PTP_TransferImageObject(lvData.FileId, tmpFileName, sender, e, bw, frmLoading, iRecCount, ref iCount);
								//20180703
								//mp Disconnect Flag
								if (m_deviceName != string.Empty && (DetectDeviceGet(m_deviceName) == string.Empty))
								{
									// A device name that no longer resolves through
									// DetectDeviceGet marks the transfer as failed, even though
									// the call returned.
									result = -1;
								}
								// After a one-second pause, an emptied m_deviceName also counts as
								// a failure.
								sts.Thread.Sleep(1000);
								if (m_deviceName == string.Empty)
								{
									result = -1;
								}
							}
							catch (Exception ex)
							{
								// Any exception from the transfer counts as a failure.
								result = -1;
							}

							// Only entries with no existing destination are copied here; overwrite
							// entries keep their temp for the backup step in the completed
							// handler.
							if (!isSave && result != -1)
							{
								try
								{
									// Once globalflag is set, later new files are no longer copied
									// here and remain as temps.
									if (globalflag == 0)
									{
										File.Copy(tmpFileName, fullPathFileName);
										File.Delete(tmpFileName);
										// Only a run of leading entries counts, so an earlier
										// overwrite entry is still moved by the completed handler.
										if (globalindex == lstPTP_ObjectInfoSelected.IndexOf(lvData))
										{
											// Example with entries 0, 1 and 2: entry 0 copies, so
											// globalindex becomes 1; entry 1 is an overwrite, so
											// it stays 1; entry 2 copies but its index is not 1,
											// so the handler still revisits entries 1 and 2.
											globalindex++;
										}
									}
								}
								catch
								{
									// The copy failed before File.Delete, so this temp still
									// exists for the completed handler and its retry dialogs.
									globalflag = 1;
								}
							}
							if (result == -1)
							{
								// A failed temp is removed here, so the completed handler moves
								// no partial file into place.
								if (File.Exists(tmpFileName))
								{
									File.Delete(tmpFileName);
								}
								// Code 4 is shown as an error by the completed handler, and
								// returning false ends the download loop.
								e.Result = 4;
								return false;
							}
						}
						return true; //E20181206_04
					};

					// Cancellation is checked only between entries; an entry's transfer runs to
					// its end first.
					for (int id = 0; id < lstPTP_ObjectInfoSelected.Count; id++)
					{
						try
						{
							iRecCount = iRecCount + 1;

							if (bw.CancellationPending)
							{
								e.Cancel = true;
								break;
							}

							if (blnMulti)
								fullPathFileName = Path.Combine(pathFolder, lstPTP_ObjectInfoSelected[id].Name);
							else
								fullPathFileName = pathFolder;
							// In single mode msgRes stays Yes, so an existing destination is
							// overwritten with no prompt here.
							if (File.Exists(fullPathFileName))
							{
								MessageBoxResult msgRes = MessageBoxResult.Yes;

								if (blnMulti == true)
								{
									CustomMessageBox cMsg = new CustomMessageBox();
									cMsg.ButtonText.Yes = Properties.Resources.I_4922.ToString();
									cMsg.ButtonText.No = Properties.Resources.I_5123.ToString();
									cMsg.ButtonText.Cancel = Properties.Resources.I_4718.ToString();
									DialogResult cRes;
									cRes = cMsg.Show(Properties.Resources.M_897.ToString().Replace("%s", lstPTP_ObjectInfoSelected[id].Name),
										string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
									// Maps the WinForms result onto MessageBoxResult; any other
									// result leaves msgRes at Yes.
									if (cRes == System.Windows.Forms.DialogResult.Yes)
										msgRes = MessageBoxResult.Yes;
									else if (cRes == System.Windows.Forms.DialogResult.No)
										msgRes = MessageBoxResult.No;
									else if (cRes == System.Windows.Forms.DialogResult.Cancel)
										msgRes = MessageBoxResult.Cancel;
								}
								if (msgRes == MessageBoxResult.Yes)
								{
									// cancelFlag : true, stop; false run
									if (DownLoadTmpFile(lstPTP_ObjectInfoSelected[id], true))
									{
										continue;
									}
									// A false return means the transfer failed and e.Result is
									// already 4, so the remaining entries are not downloaded.
									break;
								}
								else if (msgRes == MessageBoxResult.No && blnMulti == true)
								{
									// No skips the entry: the existing file is untouched and no
									// temp is made, so the completed handler finds nothing to
									// move.
									continue;
								}
								else if (msgRes == MessageBoxResult.Cancel)
								{
									// Code 3 makes the completed handler show the M_900 message
									// after it moves any temps already made.
									e.Result = 3;
									break;
								}
								else
								{
									continue;
								}
							}
							else
							{
							// cancelFlag : true, stop; false run
							if (DownLoadTmpFile(lstPTP_ObjectInfoSelected[id], false))
							{
								continue;
							}
							break;
							}
						}
						catch (Exception ex)
						{
							// An exception from the prompt or the copy stops the loop with code 3.
							bw.CancelAsync();
							e.Result = 3;
							break;
									
						}
					}
				}
			};
			// The reported value is on the same scale as iMax. With iMax 2,000,000 and a reported
			// 500,000, the bar is set to 500,000 and the text reads 25%. UserState is cast to int
			// as the entry number.
			bw.ProgressChanged += (sender, e) =>
			{
				if (blnMulti)
				{
					frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString() + string.Format("({0}/{1})", (int)e.UserState, lstPTP_ObjectInfoSelected.Count);

				}
				else
				{
					frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
				}
				frmLoading.pbBar.Value = e.ProgressPercentage;



				frmLoading.txtProgress.Text = (int)(((double)e.ProgressPercentage / (double)iMax) * 100) + "%";

				// A reported value of exactly 1 pauses the UI thread for one second.
				if (e.ProgressPercentage == 1)
				{
					System.Threading.Thread.Sleep(1000);
				}
			};

			// Runs on the UI thread after the worker ends. It moves each temp from globalindex on
			// into its destination, then picks the closing message from the worker code and the
			// last entry's flag.
			bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs e)
			{
				string new_file = string.Empty;
				string tmpFileName = string.Empty;
				string bakName = string.Empty;

				List<string> tmpFileNameList = new List<string>();

				frmLoading.Hide();
				// An unhandled worker exception leaves every temp in place and shows no message.
				if (e.Error != null)
				{
					return;
				}

				// Per-entry outcome: 0 moved, 2 not overwritten, 3 stop requested, 4 cancel all.
				// The value left by the last entry decides whether the success dialog appears.
				int flag = 0;
				for (int i = 0; i < lstPTP_ObjectInfoSelected.Count; i++)
				{
					flag = 0;

					if (i >= globalindex)
					{
						// Same path rule as the worker, so the rebuilt temp names match the files
						// it wrote.
						if (blnMulti)
							fullPathFileName = Path.Combine(pathFolder, lstPTP_ObjectInfoSelected[i].Name);
						else
							fullPathFileName = pathFolder;
						
						string msgString = Properties.Resources.M_900.ToString().Replace("%s", Path.GetFileName(fullPathFileName));

						new_file = Path.GetFileName(fullPathFileName);
						tmpFileName = g_TempOutputPath + "\\tmp_" + new_file;
						bakName = g_TempOutputPath + "\\" + new_file + ".bak";
						tmpFileNameList.Add(tmpFileName);
						tmpFileNameList.Add(bakName);
						// A backup is taken only when both the destination and a fresh temp exist.
						// A flag of 2 (backup declined) skips both the move and the temp cleanup
						// for this entry.
						if (System.IO.File.Exists(fullPathFileName) && System.IO.File.Exists(tmpFileName))
						{
							//backup the original file.
							flag = fileBackUp(fullPathFileName, bakName, msgString);
						}




						if (flag != 2)
						{

							try
							{
								if (System.IO.File.Exists(tmpFileName))
								{
									// Any exception from the move enters the retry loop below.
									File.Move(tmpFileName, fullPathFileName);
								}
							}
							catch (Exception saveFailException)
							{
								bool getOut;
								getOut = true;

								// Repeats while saveTempFile returns 1 (an exception during a
								// retry). If the worker was cancelled, retryFlag stays 0 and the
								// loop ends at once with no dialog.
								while (getOut)
								{
									int retryFlag = 0;
									if (!e.Cancelled)
									{
										// A missing directory gets the M_900 message; any other
										// failure gets M_959.
										if (saveFailException.GetType() != typeof(DirectoryNotFoundException))
											retryFlag = saveTempFile(fullPathFileName, bakName, tmpFileName, Properties.Resources.M_959.ToString(), blnMulti);
										else
											retryFlag = saveTempFile(fullPathFileName, bakName, tmpFileName, msgString, blnMulti);
									}

									if (retryFlag == 0)
									{
										flag = 0;
										getOut = false;
									}
									else if (retryFlag == 2 || retryFlag == 4)
									{
										//The "rollback" is the operation which is when overwrite the copied file is failed.
										if (File.Exists(bakName))
										{
											if (fileRollBack(bakName, fullPathFileName, msgString) == 0)
											{
												deleteTempFiles(tmpFileNameList, ProgressDialogType.DownLoad);
											}
										}
										else
										{
											deleteTempFiles(tmpFileNameList, ProgressDialogType.DownLoad);
										}
										flag = retryFlag;
										getOut = false;
									}
									else if (retryFlag == 3)
									{
										// Code 3 comes from a backup the user declined to retry
										// inside saveTempFile.
										flag = 3;
										getOut = false;
									}

								}

								//E20181205_05 Add start
								if (flag == 4)
								{
									//delete temp files
									List<string> tempFileNameList = new List<string>();
									// Cancel removes the temp and backup names of every selected
									// entry, built with Path.Combine even in single mode, and
									// stops the loop so later entries are not moved.
									foreach (LVData tempData in lstPTP_ObjectInfoSelected)
									{
										string tempFullPathFileName = Path.Combine(pathFolder, tempData.Name);
										string tempFileName = Path.GetFileName(tempFullPathFileName);
										string tempTmpFileName = g_TempOutputPath + "\\tmp_" + tempFileName;
										string tempBakName = g_TempOutputPath + "\\" + tempFileName + ".bak";
										tempFileNameList.Add(tempTmpFileName);
										tempFileNameList.Add(tempBakName);
									}
									deleteTempFiles(tempFileNameList, ProgressDialogType.DownLoad);
									break;
								}
								//E20181205_05 Add end.
							}

							//delete temp file
							deleteTempFiles(tmpFileNameList, ProgressDialogType.DownLoad);
							// Cleared so the next entry's cleanup covers only its own names.
							tmpFileNameList.Clear();
						}
					}
				}

				try
				{
					//"Yes" click.
					if (frmLoading.GetIsCancelClicked())
					{
						// The finally block closes the window again after this return, as it does
						// on every path.
						frmLoading.Close();
						return;
					}

					if (e.Cancelled)
					{
						// A cancelled worker and code 4 both lead to ShowErrorDialog(1, 3).
						ShowErrorDialog(1, 3);
					}
					else if ((int)e.Result == 4)
					{
						ShowErrorDialog(1, 3);
					}
					else if ((int)e.Result == 3)
					{
						// new_file here is the handler's own variable: the last name handled in
						// its loop, or empty if no entry was at or after globalindex.
						string strMessage = Properties.Resources.M_900.ToString().Replace("%s", Path.GetFileName(new_file));
						CustomMessageBox cMsg = new CustomMessageBox();
						cMsg.Show(strMessage, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Question);
					}
					else if (flag == 0)
					{
						// Reached with code 1 and a last-entry flag of 0; the window closes before
						// the completion dialog.
						frmLoading.Close();
						ShowErrorDialog(0, 2);
					}
				}
				finally
				{
					frmLoading.Close();
				}

			};

			frmLoading.Owner = this;
			frmLoading.ShowInTaskbar = false;
			frmLoading.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

			// Starting the worker from Loaded means it runs only once the modal window exists. The
			// bar maximum stays int.MaxValue until the worker posts the real total.
			frmLoading.Loaded += delegate (object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					HandleCopyFileProgress progressWindow = sender as HandleCopyFileProgress;
					progressWindow.pbBar.Minimum = 0;
					progressWindow.pbBar.Maximum = int.MaxValue;
					if (blnMulti)
					{
						frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString() + string.Format("({0}/{1})", 1, lstPTP_ObjectInfoSelected.Count);
					}
					else
					{
						frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString();

					}

					bw.RunWorkerAsync();

				}
			};

			// The button disables itself so the request is sent once; the worker sees it at its
			// next entry.
			frmLoading.btnCancel.Click += delegate (System.Object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					System.Windows.Controls.Button cancelButton = sender as System.Windows.Controls.Button;
					cancelButton.IsEnabled = false;
					bw.CancelAsync();
				}
			};
			frmLoading.ShowDialog();
		}
		/// <summary>
		/// Asks the user to retry a failed move. Yes backs up the destination if needed and moves
		/// the temp. Returns 0 when moved (or no temp exists), 1 on an exception (the caller asks
		/// again), 2 for No, 3 when the backup was declined and 4 for Cancel.
		/// </summary>
		private int saveTempFile(string fullPathFileName, string bakName, string tmpFileName, string showMessage, bool blnMulti)
		{
			try
			{
				DialogResult tempResult = showRetryDialog(showMessage, blnMulti);
				if (tempResult == System.Windows.Forms.DialogResult.Yes)
				{
					//backup original file.
					if (System.IO.File.Exists(fullPathFileName) && System.IO.File.Exists(tmpFileName))
					{
						if (fileBackUp(fullPathFileName, bakName, showMessage) == 2)
							//return flag 3 means, stop the process.
							return 3;
					}
					if (System.IO.File.Exists(tmpFileName))
					{
						File.Move(tmpFileName, fullPathFileName);
					}
				}
				else
				{
					//if cancel, return 4;
					if (tempResult == System.Windows.Forms.DialogResult.Cancel)
					{
						return 4;
					}
					else
						//return 2 means that failed to overwrite.
						return 2;
				}
				return 0;
			}
			catch
			{
				return 1;
			}
		}

		/// <summary>
		/// Moves the backup back to the destination and returns 0. If the move throws, it asks
		/// through retryFileMove until the result is 0 or 2, so a result of 1 repeats the dialog.
		/// Callers delete temps only on 0.
		/// </summary>
		private int fileRollBack(string bakName, string fullPathFileName, string showMessage)
		{
			bool getOut = true;
			int flag = 0;

			try
			{
				if (File.Exists(bakName))
				{
					File.Move(bakName, fullPathFileName);
				}
			}
			catch
			{
				while (getOut)
				{
					flag = retryFileMove(bakName, fullPathFileName, showMessage);

					//2 means "/N/ button click"
					if (flag == 0 || flag == 2)
						getOut = false;
				}
			}

			return flag;
		}

		/// <summary>
		/// Moves the current destination to bakName, deleting an older backup first, and returns 0.
		/// If any step throws, retry dialogs repeat until retryFileMove returns 0 (moved) or 2
		/// (declined).
		/// </summary>
		private int fileBackUp(string fullPathFileName, string bakName, string showMessage)
		{
			bool getOut = true;
			int flag = 0;

			try
			{
				if (File.Exists(fullPathFileName))
				{
					if (File.Exists(bakName))
						File.Delete(bakName);
					File.Move(fullPathFileName, bakName);
				}

				return flag;
			}

			catch (Exception ex)
			{
				while (getOut)
				{
					flag = retryFileMove(fullPathFileName, bakName, showMessage);
					if (flag == 0)
						getOut = false;
					else if (flag == 2)
						getOut = false;
				}
				return flag;
			}
		}

		//return 0 = success;
		//return 1 = fail;
		//return 2 = no button click;
		private int retryFileMove(string sourceFile, string destFile, string showMessage)
		{
			try
			{
				DialogResult cRes = showRetryDialog(showMessage, false);
				if (cRes == System.Windows.Forms.DialogResult.Yes)
				{
					if (System.IO.File.Exists(sourceFile))
						System.IO.File.Move(sourceFile, destFile);
				}
				else
				{
					return 2;
				}

				return 0;
			}
			catch
			{
				return 1;
			}
		}

		/// <summary>
		/// Builds the retry dialog. In multi mode it has three buttons: Yes (default), No and
		/// Cancel. In single mode the middle button is Yes and the right button is wired to the No
		/// handler, so saveTempFile reads it as 2 rather than 4.
		/// </summary>
		private DialogResult showRetryDialog(string showMessage, bool blnMulti)
		{

			CustomMessageDialog cMsg = new CustomMessageDialog();

			if (blnMulti)
			{
				cMsg.btnLeft.Content = Properties.Resources.I_5124.ToString();
				cMsg.btnLeft.Visibility = Visibility.Visible;
				cMsg.btnLeft.Click += new RoutedEventHandler(cMsg.btnYes_Click);
				cMsg.btnLeft.IsDefault = true;
				cMsg.btnLeft.Focus();

				cMsg.btnMid.Content = Properties.Resources.I_5123.ToString();
				cMsg.btnMid.Visibility = Visibility.Visible;
				cMsg.btnMid.Click += new RoutedEventHandler(cMsg.btnNo_Click);

				cMsg.btnRight.Content = Properties.Resources.I_4718.ToString();
				cMsg.btnRight.Visibility = Visibility.Visible;
				cMsg.btnRight.Click += new RoutedEventHandler(cMsg.btnCancel_Click);

			}
			else
			{
				cMsg.btnMid.Content = Properties.Resources.I_5124.ToString();
				cMsg.btnMid.Visibility = Visibility.Visible;
				cMsg.btnMid.Click += new RoutedEventHandler(cMsg.btnYes_Click);
				cMsg.btnMid.IsDefault = true;
				cMsg.btnMid.Focus();

				cMsg.btnRight.Content = Properties.Resources.I_4718.ToString();
				cMsg.btnRight.Visibility = Visibility.Visible;
				cMsg.btnRight.Click += new RoutedEventHandler(cMsg.btnNo_Click);
			}

			cMsg.Owner = this;

			cMsg.CustomMsgTextBlock.Text = showMessage;
			cMsg.systemIcon = System.Drawing.SystemIcons.Question;
			cMsg.isVisibleCtrlBtn = true;
			cMsg.ShowDialog();
			return cMsg.CustomMessageDialogResult;
		}

		/// <summary>
		/// Adds 5 to mProgressValue on each call and returns the new total: 0 becomes 5, then 10.
		/// </summary>
		private double ProcessBarGo()
		{
			mProgressValue = mProgressValue + 5;
			return mProgressValue;
		}

		/// <summary>
		/// Returns true when creating and deleting a write_check file in g_Path fails, and false
		/// when both succeed.
		/// </summary>
		private bool DriveCheck()
		{
			//20180703
			bool _retVal = false;
			//20180703
			if (!_retVal)
			{
				try
				{
					using (FileStream fs = File.Create(g_Path + "\\write_check")) { if (fs != null) fs.Close(); }
					File.Delete(g_Path + "\\write_check");
					_retVal = false;
				}
				catch (Exception ex)
				{
					_retVal = true;
				}
			}
			return _retVal;
		}


		/// <summary>
		/// The camera branch needs a selection in listMediaCamera and radioCamera checked. The
		/// local branch needs a selected folder node, radioLocal checked and a passing DriveCheck
		/// on g_Path. Each branch deletes only after the user confirms with Yes.
		/// </summary>
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			//20180703
			int count = 0;
			string pathFolder;
			string filename = string.Empty;

			//Delete Camera
			if (listMediaCamera.SelectedValue != null)
			{
				if (radioCamera.IsChecked == true && radioCamera.IsChecked != null)
				{
					DialogResult dResult = delete_confirm(listMediaCamera.SelectedItems.Count);
					if (dResult == System.Windows.Forms.DialogResult.Yes)
					{
						List<LVData> lstPTP_ObjectInfoSelected = listMediaCamera.SelectedItems.Cast<LVData>().ToList();

						// More than one selected item selects the counted progress label.
						if (listMediaCamera.SelectedItems.Count > 1)
							DeleteCamerafile(lstPTP_ObjectInfoSelected, true);
						else
							DeleteCamerafile(lstPTP_ObjectInfoSelected, false);

						SelectFileName = string.Empty;
					}
				}
			}

			if (ListFolderLocal.DirectoryTree.SelectedValue != null)
			{
				if (radioLocal.IsChecked == true && radioLocal.IsChecked != null)
				{
					pathFolder = ((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path;

					bool dirFlag = false;
					//check g_Path
					dirFlag = DriveCheck();
					if (dirFlag)
					{
						// A failed write probe stops the delete before any confirmation is asked.
						ShowErrorDialog(1, 2);
						return;
					}

					if (!dirFlag)
					{
						if (listMediaLocal.SelectedValue != null)
						{
							count = listMediaLocal.SelectedItems.Count;
							DialogResult dResult = delete_confirm(count);

							if (dResult == System.Windows.Forms.DialogResult.Yes)
							{
								//20180801
								List<LVData> lstPTP_ObjectInfoSelected = listMediaLocal.SelectedItems.Cast<LVData>().ToList();

								if (lstPTP_ObjectInfoSelected.Count > 1)
									Deletefile(lstPTP_ObjectInfoSelected, true);
								else
									Deletefile(lstPTP_ObjectInfoSelected, false);

								SelectFileName = string.Empty;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes the selected files on the camera and their cached copies in
		/// globalPathFolderCameraLocal. The directory watcher is
		/// turned off while the worker runs and turned back on after the dialog closes.
		/// </summary>
		private void DeleteCamerafile(List<LVData> lstPTP_ObjectInfoSelected, bool blnMulti)
		{
			// The current selection is kept so entries whose IDs were deleted can be removed from
			// LVDeviceDatas after the dialog closes.
			List<LVData> _listFileId = listMediaCamera.SelectedItems.Cast<LVData>().ToList();

			List<int> listDeleteFileId = new List<int>();

			string pathFolder;
			string fileName = string.Empty;
			pathFolder = ((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path;
			selectedDirectoryWatcher.EnableRaisingEvents = false;
			string fileNameSubstring = string.Empty;

			int iCount = 0;
			HandleCopyFileProgress frmLoading = new HandleCopyFileProgress();

			BackgroundWorker bw = new BackgroundWorker();
			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;
			bw.WorkerReportsProgress = true;


			bw.DoWork += (sender, e) =>

			{
				//Delete File Camera
				while (iCount < lstPTP_ObjectInfoSelected.Count)
				{
					// A failing entry sets e.Result to 3 and the loop still goes on to the next
					// entry.
					try
					{

						if (bw.CancellationPending == true)
						{
							e.Cancel = true;
							break;

						}


						// Cached copies are stored as FileId_Name, for example 12_DSC.JPG for
						// FileId 12 and name DSC.JPG.
						fileName = lstPTP_ObjectInfoSelected[iCount].FileId + "_" +
									lstPTP_ObjectInfoSelected[iCount].Name;

						// The file is deleted on the camera itself; a failure throws into the catch.
						PTP_DeleteObject(Convert.ToInt32(lstPTP_ObjectInfoSelected[iCount].FileId));
						// The ID is recorded only after PTP_DeleteObject returns without throwing.
						listDeleteFileId.Add(Convert.ToInt32(lstPTP_ObjectInfoSelected[iCount].FileId));

						if (IsExistsFileInCameraLocal(fileName, globalPathFolderCameraLocal))
						{
							if (lstPTP_ObjectInfoSelected[iCount].ExtensionId != (int)MTP_FORMATCODE.MTP_FORMATCODE_UNDEFINED)
							{
								fileNameSubstring = fileName.ToUpper();
								// Upper-casing and cutting at the first underscore turns
								// 12_dsc.jpg into DSC.JPG for the extension test.
								fileNameSubstring = fileNameSubstring.Substring(fileNameSubstring.IndexOf("_") + 1);

								// For a defined format, only JPG, JPE and JPEG caches are removed,
								// together with a companion FileId_Name.mp4 such as
								// 12_DSC.JPG.mp4; other cached formats stay.
								if (Path.GetExtension(fileNameSubstring) == ".JPG" || Path.GetExtension(fileNameSubstring) == ".JPE" || Path.GetExtension(fileNameSubstring) == ".JPEG")
								{
									fileNameSubstring = fileName;
									File.Delete(globalPathFolderCameraLocal + "\\" + fileName);
									if (File.Exists(globalPathFolderCameraLocal + "\\" + fileNameSubstring + ".mp4"))
										File.Delete(globalPathFolderCameraLocal + "\\" + fileNameSubstring + ".mp4");
								}
							}
							else
							{
								File.Delete(globalPathFolderCameraLocal + "\\" + fileName);
							}
						}



						// The same removal runs again without the existence check; File.Delete
						// raises no error for a file that is already gone.
						if (lstPTP_ObjectInfoSelected[iCount].ExtensionId != (int)MTP_FORMATCODE.MTP_FORMATCODE_UNDEFINED)
						{
							fileNameSubstring = fileName.ToUpper();
							fileNameSubstring = fileNameSubstring.Substring(fileNameSubstring.IndexOf("_") + 1);

							if (Path.GetExtension(fileNameSubstring) == ".JPG" || Path.GetExtension(fileNameSubstring) == ".JPE" || Path.GetExtension(fileNameSubstring) == ".JPEG")
							{
								fileNameSubstring = fileName;
								File.Delete(globalPathFolderCameraLocal + "\\" + fileName);
								if (File.Exists(globalPathFolderCameraLocal + "\\" + fileNameSubstring + ".mp4"))
									File.Delete(globalPathFolderCameraLocal + "\\" + fileNameSubstring + ".mp4");
							}
						}
						else
						{
							File.Delete(globalPathFolderCameraLocal + "\\" + fileName);
						}
					}
					catch (System.Exception ex)
					{
						e.Result = 3;
					}
					// The index advances even after a failure, so one bad entry does not stop the
					// rest.
					iCount++;
				}

			};

			bw.ProgressChanged += (sender, e) =>
			{
			};
			bw.RunWorkerCompleted += (sender, e) =>
			{
				// A null Result means no entry failed, so the list is reset and the window closes.
				if (!e.Cancelled && e.Result == null)
				{
					ResetMainFormAfterDeleteFile();

					btnDelete.IsEnabled = false;
					btnDownload.IsEnabled = false;
					frmLoading.Close();
				}
				else if (!e.Cancelled)
				{
					if ((int)e.Result == 3)
					{
						// fileName holds the name of the last entry the worker reached, not
						// necessarily the one that failed.
						string strMessage = Properties.Resources.M_900.ToString().Replace("%s", fileName);
						CustomMessageBox cMsg = new CustomMessageBox();
						cMsg.Show(strMessage, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Question);
						frmLoading.Close();

					}
					else if ((int)e.Result == 4)
					{
						frmLoading.Close();
						ShowErrorDialog(0, 2);
					}
					else if ((int)e.Result == 2)
					{
						frmLoading.Close();
						ShowErrorDialog(0, 2);
					}


				}
				else
					ShowErrorDialog(1, 3); // Progress dialog was closed by user
			};
			frmLoading.Owner = this;
			frmLoading.ShowInTaskbar = false;
			frmLoading.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

			frmLoading.Loaded += delegate (object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					HandleCopyFileProgress progressWindow = sender as HandleCopyFileProgress;
					if (blnMulti)
					{
						progressWindow.lblToPathFolder.Content = Properties.Resources.M_879.ToString() + string.Format("({0}/{1})", 1, lstPTP_ObjectInfoSelected.Count);
					}
					else
					{
						progressWindow.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
					}
					bw.RunWorkerAsync();

				}
			};


			frmLoading.btnCancel.Click += delegate (System.Object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					System.Windows.Controls.Button cancelButton = sender as System.Windows.Controls.Button;
					cancelButton.IsEnabled = false;
					bw.CancelAsync();

				}
			};

			//E20181204_05
			WrapPlayStop();
			frmLoading.ShowDialog();




			// Runs after the dialog returns, whatever the outcome, so the watcher is turned back
			// on even after a failure.
			selectedDirectoryWatcher.EnableRaisingEvents = true;
			ResetMainFormAfterDeleteFile();
			btnDelete.IsEnabled = false;
			btnDownload.IsEnabled = false;

			resetSelectFileName();

			// The files deleted on the camera leave its list, and the folder's objects are read
			// anew when next needed.
			foreach (LVData data in _listFileId.Where(d => listDeleteFileId.Contains(Convert.ToInt32(d.FileId))))
			{
				LVDeviceDatas.Remove(data);
			}
			objInfoListCamera = null;
		}
		/// <summary>
		/// Deletes the selected files from the folder chosen in the local tree. For a defined
		/// format, only JPG, JPE and JPEG files are deleted, each with a same-stem .mp4 (IMG.JPG
		/// also removes IMG.mp4). An undefined format is deleted directly.
		/// </summary>
		private void Deletefile(List<LVData> lstPTP_ObjectInfoSelected, bool blnMulti)
		{

			int count = 0;
			string fileName = string.Empty;
			string folder = string.Empty;
			List<string> listDeletefileName = new List<string>();
			// The folder is read once here; the worker and the completed handler use this value,
			// not later tree selections.
			folder = ((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path;
			//20180902 for FileSystemWatcher Unloaded.
			selectedDirectoryWatcher.EnableRaisingEvents = false;
			string fileNameSubstring = string.Empty;


			int iCount = 0;

			HandleCopyFileProgress frmLoading = new HandleCopyFileProgress();

			BackgroundWorker bw = new BackgroundWorker();
			bw.WorkerSupportsCancellation = true;
			bw.WorkerReportsProgress = true;


			bw.DoWork += (sender, e) =>
			{
				// A failing file sets e.Result to 3 and the loop moves on to the next file.
				while (iCount < lstPTP_ObjectInfoSelected.Count)
				{
					try
					{
						fileName = lstPTP_ObjectInfoSelected[iCount].Name;
						if (bw.CancellationPending == true)
						{
							e.Cancel = true;
							break;

						}

						if (lstPTP_ObjectInfoSelected[iCount].ExtensionId != (int)MTP_FORMATCODE.MTP_FORMATCODE_UNDEFINED)
						{
							fileNameSubstring = fileName.ToUpper();
							if (Path.GetExtension(fileNameSubstring) == ".JPG" || Path.GetExtension(fileNameSubstring) == ".JPE" || Path.GetExtension(fileNameSubstring) == ".JPEG")
							{
								File.Delete(folder + "\\" + fileName);
								if (File.Exists(folder + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".mp4"))
									File.Delete(folder + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".mp4");

							}
						}
						else
						{
							File.Delete(folder + "\\" + fileName);

						}
					}
					catch (Exception ex)
					{
						e.Result = 3;
					}
					iCount++;
				}
			};

			bw.ProgressChanged += (sender, e) =>
			{
			};

			bw.RunWorkerCompleted += (sender, e) =>
			{
				if (e.Cancelled)
				{
					// A cancelled worker sets cm_v_ctrl.g_bolStopClicked.
					cm_v_ctrl.g_bolStopClicked = true;

				}

				try
				{
					ListFolderLocal.SelectWithMeasuring(folder, 10); // Update Directory.

					// If the watched folder no longer exists, the first tree root is selected and
					// watched instead.
					if (System.IO.Directory.Exists(selectedDirectoryWatcher.Path))
						selectedDirectoryWatcher.EnableRaisingEvents = true;
					else
					{
						((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).IsSelected = true;
						selectedDirectoryWatcher.Path = ((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).Path;
						selectedDirectoryWatcher.EnableRaisingEvents = true;
					}

				}
				catch { }
				//E20181209
				ResetMainFormAfterDeleteFile();
				resetSelectFileName();

				frmLoading.Close();
			};


			frmLoading.Owner = this;
			frmLoading.ShowInTaskbar = false;
			frmLoading.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

			frmLoading.Loaded += delegate (object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					HandleCopyFileProgress progressWindow = sender as HandleCopyFileProgress;
					if (blnMulti)
					{
						progressWindow.lblToPathFolder.Content = Properties.Resources.M_879.ToString() + string.Format("({0}/{1})", 1, lstPTP_ObjectInfoSelected.Count);
					}
					else
					{
						progressWindow.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
					}
					bw.RunWorkerAsync();

				}
			};

			frmLoading.btnCancel.Click += delegate (System.Object sender, System.Windows.RoutedEventArgs e)
			{
				if (sender != null)
				{
					System.Windows.Controls.Button cancelButton = sender as System.Windows.Controls.Button;
					cancelButton.IsEnabled = false;
					bw.CancelAsync();

				}
			};

			//E20181204_04
			WrapPlayStop();
			// After the dialog returns, the watcher check and reset run again.
			frmLoading.ShowDialog();

			//20180902 for FileSystemWatcher Unloaded.
			if (System.IO.Directory.Exists(selectedDirectoryWatcher.Path))
				selectedDirectoryWatcher.EnableRaisingEvents = true;
			else
			{
				((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).IsSelected = true;
				selectedDirectoryWatcher.Path = ((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).Path;
				selectedDirectoryWatcher.EnableRaisingEvents = true;
			}

			ResetMainFormAfterDeleteFile();
			resetSelectFileName();
		}

		private System.Windows.Forms.DialogResult delete_confirm(int count)
		{
			// M_672 is formatted with the selected count as its {0} argument.
			string strMessage = string.Format(Properties.Resources.M_672, count);
			CustomMessageBox cMsg = new CustomMessageBox();
			cMsg.ButtonText.Yes = Properties.Resources.I_4717;
			cMsg.ButtonText.No = Properties.Resources.I_4718;

			DialogResult cRes = cMsg.Show(strMessage, Properties.Resources.I_4705, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			return cRes;
		}

		/// <summary>
		/// Deletes the $Temp folder and the folder named by myGuid under the system temp path; a
		/// failure on the first delete skips the second. With a device connected, it also
		/// unregisters callbacks and events, releases the device and deletes $TempCamera.
		/// </summary>
		private void mainWindow_Closed(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(g_Path))
			{
				System.IO.DirectoryInfo downloadedMessageInfo = new System.IO.DirectoryInfo(g_TempPath + "$Temp");

				try
				{
					System.IO.Directory.Delete(downloadedMessageInfo.FullName, true);
					System.IO.Directory.Delete(System.IO.Path.GetTempPath() + "\\" + myGuid.ToString(), true);
				}
				catch (Exception) { }
			}

			if (m_bConnectDevice == true)
			{
				XcUnRegisterForCallback();
				XcUnregisterForEventNotifications();
				XcReleaseDevice();

				System.IO.DirectoryInfo downloadedMessageInfo = new System.IO.DirectoryInfo(g_TempPathForCamera + "$TempCamera");

				try
				{
					System.IO.Directory.Delete(downloadedMessageInfo.FullName, true);
				}
				catch (Exception) { }
			}

			ExitDll();
			// ExitDll runs first, then the process is killed, so no later shutdown code runs.
			Process.GetCurrentProcess().Kill();
		}
	}
}
