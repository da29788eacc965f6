/*
 * Forms the setup and messaging part of the main window: it builds the window's initial state and
 * also covers playback wrappers, background-sound control, USB and drive helpers, file-path
 * messages from other processes, and camera object transfers. The constructor fills fields with
 * defaults before InitializeComponent, then wires list sources and press-and-release button
 * handlers. After the window handle exists, OnSourceInitialized hooks a message handler and
 * registers for USB notifications. An incoming path goes through ReceiveString, which may show an
 * unsaved-edit dialog, and then through ReceiveMessage, which checks it and opens the file's
 * folder or selects the file. The PTP helpers send single operations to the camera and turn
 * response codes into return values or an IOException.
 */
using KeyMissionUtility.Model;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Usb;
using KeyMissionUtility.Util;
using KeyMissionUtility.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using static KeyMissionUtility.Util.KMUFileUtility;
using RadioButton = System.Windows.Controls.RadioButton;

namespace KeyMissionUtility.View
{
	public partial class MainWindowView : Window
	{
		private List<uint> originalData { get; set; }

		/// <summary>
		/// Set only inside the class and starts at 3. ReceiveMessage opens a received file only
		/// when this and CommonSaveDialog_Status are both nonzero. ReceiveString shows its error
		/// box during editing only under the same test.
		/// </summary>
		public int ProgressDialog_Status
		{
			get
			{
				return _ProgressDialog_Status;
			}
			private set
			{
				_ProgressDialog_Status = value;
			}
		}

		public int CommonSaveDialog_Status
		{
			get
			{
				return _CommonSaveDialog_Status;
			}
			private set
			{
				_CommonSaveDialog_Status = value;
			}
		}

		/// <summary>
		/// Setting this also refreshes the edit menu through SetEditMenuDisp and shows only the
		/// file-name part of the path in the header text.
		/// </summary>
		public string SelectFileName
		{
			get
			{
				return selectFileName;
			}
			set
			{
				selectFileName = value;
				SetEditMenuDisp(value);
				lnHdFileNm.Text = Path.GetFileName(SelectFileName);
			}
		}

		/// <summary>
		/// Every assignment calls SendEffectInformation, even when the new value equals the old
		/// one. The constructor writes the backing field directly, so the starting value of 6 is
		/// not sent.
		/// </summary>
		public int Effecttype
		{
			get
			{
				return effecttype;
			}
			set
			{
				effecttype = value;
				SendEffectInformation();
			}
		}

		public string deviceName { get; set; }

		public string supportUrl { get; set; }

		public LoadingView mLoading { get; set; }

		/// <summary>
		/// The getter creates an empty list on first read, so callers never get null. The setter
		/// can re-enable the highlight-generate button at full opacity, but only while
		/// IsOriginalHasTag is true. That happens when the new list has tags or when the local list
		/// has no selection. It never disables the button.
		/// </summary>
		private List<TagCanvas> highLightListTags
		{
			get
			{
				if (highLightListTags_ == null)
				{
					highLightListTags_ = new List<TagCanvas>();
				}
				return highLightListTags_;
			}
			set
			{
				highLightListTags_ = value;
				if (highLightListTags_.Count > 0 || listMediaLocal == null || listMediaLocal.SelectedItems == null || listMediaLocal.SelectedItems.Count == 0)
				{
					if (IsOriginalHasTag)
					{
						rbtnHighlightGen.IsEnabled = true;
						rbtnHighlightGen.Opacity = 1.0;
					}
				}
			}
		}

		private bool IsConnectingCamera { get; set; }
		private bool IsOriginalHasTag { get; set; }
		private bool IsCapturing { get; set; }
		private LVData beforeData { get; set; }

		/// <summary>
		/// Fields are given defaults before InitializeComponent so that handlers raised while the
		/// XAML loads find non-null strings, timers and collections. The view model gets this
		/// window as its argument, and m_bConnectDevice is taken from the DCIM folder check, not
		/// from the bConnectDevice parameter.
		/// </summary>
		public MainWindowView(string deviceName, string strSerialNum, bool bConnectDevice)
		{
			DeviceVersion = string.Empty;
			mAddSoundFilePath = string.Empty;
			effecttype = 6;
			g_TempOutputPath = string.Empty;
			g_TempOutputThumbPath = string.Empty;
			g_TempImage = string.Empty;
			g_LogImage = string.Empty;
			selectFileName = string.Empty;
			mTimerPlay = new System.Timers.Timer(100.0);
			mTimerCameraFolder = new DispatcherTimer();
			mTimerLocalFolder = new DispatcherTimer();
			mTimerLongClick = new DispatcherTimer();
			lastFilePath = string.Empty;
			selectedDirectoryWatcher = new FileSystemWatcher();
			_ProgressDialog_Status = 3;
			_CommonSaveDialog_Status = 3;
			bChangeSphere = true;
			sChangeSpeed = 1;
			g_Path = string.Empty;
			g_TempPath = string.Empty;
			g_TempPathForCamera = string.Empty;
			m_stViewInfo = default(PlayViewInfo);
			m_stImageInfo = default(PlayImageInfo);
			m_lMoveUnit = 5;
			strYouTubeName = string.Empty;
			dir = string.Empty;
			latestSelectFileName = string.Empty;
			// One watcher slot per drive letter, from A to Z. setReadyRootDrive indexes an array
			// of this size from 0 to 25.
			allDriveWatcher = new Watcher[26];
			CurrentDeviceName = string.Empty;
			syncObject_LVData = new object();
			syncCameraObject = new object();
			CancellationTokenSource = new CancellationTokenSource();
			delList = new List<uint>();
			addList = new List<uint>();
			LVDatas = new ObservableCollection<LVData>();
			LVDatasTemp = new ObservableCollection<LVData>();
			LVDeviceDatas = new ObservableCollection<LVData>();
			selectedDirectoryChangedEventWorker = new BackgroundWorker();
			selectedItemsNameList = new List<string>();
			longPressNextTimer = new DispatcherTimer();
			longPressBackNextTimer = new DispatcherTimer();
			mw = this;
			this.deviceName = deviceName;
			base.DataContext = new MainWindowViewModel(this);
			m_deviceName_first = deviceName;
			m_bConnectDeviceForSetting = bConnectDevice;
			m_bConnectDevice = GetDCIMFolderExistence();
			m_deviceName = deviceName;
			m_SerialNumber = strSerialNum;
			try
			{
				InitializeComponent();
			}
			catch (Exception)
			{
			}
			// Puts keyboard focus in the local folder tree once the window's content is first
			// drawn.
			base.ContentRendered += delegate
			{
				ListFolderLocal.DirectoryTree.Focus();
			};
			IsFirstLoaded = true;
			LVDataCollectionCreateWorker = new BackgroundWorker();
			LVDataCollectionCreateWorker.WorkerSupportsCancellation = true;
			LVDataCollectionCreateWorker.WorkerReportsProgress = true;
			listMediaLocal.ItemsSource = LVDatas;
			rangeSlider1.SetMainWindow(this);
			// The last argument true attaches these handlers even to events already marked
			// handled. A WPF Button marks its own left-button-down as handled, so without it the
			// press handlers for long-press stepping would not fire.
			btnReward.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Button_MouseLeftDown_Reward), true);
			btnReward.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Button_MouseLeftUp_Reward), true);
			btnForward.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Button_MouseLeftDown_Forward), true);
			btnForward.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Button_MouseLeftUp_Forward), true);
			btnNextHighLight.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(btnNextHighLight_MouseLeftButtonDown), true);
			btnNextHighLight.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(btnNextHighLight_MouseLeftButtonUp), true);
			btnBackHighLight.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(btnBackHighLight_MouseLeftButtonDown), true);
			btnBackHighLight.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(btnBackHighLight_MouseLeftButtonUp), true);
			recTimeShow(mlRecTime);
			base.SizeChanged += MainWindowView_SizeChanged;
			StateChanged += MainWindowView_StateChanged;
		}

		/// <summary>
		/// Minimizing the window while recording calls ChangePauseVideo with null. Restoring the
		/// window does not resume.
		/// </summary>
		private void MainWindowView_StateChanged(object sender, EventArgs e)
		{
			if (base.WindowState == WindowState.Minimized && isRecording)
			{
				ChangePauseVideo(null);
			}
		}

		/// <summary>
		/// Each drive is checked in parallel against the 26 root names in GlobalVar.rootdrive. A
		/// matching slot gets the drive name when the drive is ready, and "." when it is not. Slots
		/// with no matching drive keep their old rootpath.
		/// </summary>
		public void setReadyRootDrive(Watcher[] w)
		{
			Parallel.ForEach(DriveInfo.GetDrives(), delegate(DriveInfo a)
			{
				for (int i = 0; i < 26; i++)
				{
					if (a.Name == GlobalVar.rootdrive[i])
					{
						if (a.IsReady)
						{
							w[i].rootpath = a.Name;
						}
						else
						{
							w[i].rootpath = ".";
						}
						break;
					}
				}
			});
		}

		/// <summary>
		/// SHFileOperation reads pFrom as a list of paths ending in a double null, which is why two
		/// null characters are appended. FOF_ALLOWUNDO sends the item to the Recycle Bin, and
		/// FOF_NOCONFIRMATION skips the shell prompt. The shell's result code is returned
		/// unchanged, and 0 means success.
		/// </summary>
		public static int DeleteFileOrFolder(string path)
		{
			SHFILEOPSTRUCT operationinfo = default(SHFILEOPSTRUCT);
			operationinfo.wFunc = FO_DELETE;
			operationinfo.pFrom = path + '\0' + '\0';
			operationinfo.fFlags = (short)(FOF_NOCONFIRMATION | FOF_ALLOWUNDO);
			return SHFileOperation(ref operationinfo);
		}

		/// <summary>
		/// Shortens a file name for display and keeps the extension. Example: "ABCDEFG.jpg" is all
		/// single-byte, so it becomes "ABC" + ".." + "FG" + ".jpg". Names of five characters or
		/// fewer are returned whole.
		/// </summary>
		private string ShortFileName(string filepath)
		{
			string ext = Path.GetExtension(filepath);
			string text = Path.GetFileNameWithoutExtension(filepath);
			// The character count equals the Shift_JIS byte count only when every character takes
			// one byte. Any wider character sends the name to the byte-based branch below.
			if (text.Length == Encoding.GetEncoding("shift_jis").GetByteCount(text))
			{
				if (text.Length > 5)
				{
					return text.Substring(0, 3) + ".." + text.Substring(text.Length - 2, 2) + ext;
				}
				return text + ext;
			}
			if (Encoding.GetEncoding("shift_jis").GetByteCount(text) > 5)
			{
				string fileName = string.Empty;
				string endName = string.Empty;
				int byteCount = 0;
				// Characters are kept while the running total stays under 4 bytes, so at most 3
				// leading bytes survive. Once a wide character pushes the total past the limit, no
				// later character is added, because the total only grows. For a name of three
				// double-byte characters, only the first is kept.
				for (int i = 0; i < text.Length; i++)
				{
					int byteLength = Encoding.GetEncoding("shift_jis").GetByteCount(text[i].ToString());
					byteCount += byteLength;
					if (byteCount < 4)
					{
						fileName += text[i];
					}
				}
				byteCount = 0;
				// Walks backwards, keeping characters while the total is at most 2 bytes. That
				// gives two single-byte characters or one double-byte character. They are
				// collected in reverse and turned around afterwards.
				for (int j = text.Length - 1; j >= 0; j--)
				{
					int byteLength2 = Encoding.GetEncoding("shift_jis").GetByteCount(text[j].ToString());
					byteCount += byteLength2;
					if (byteCount <= 2)
					{
						endName += text[j];
					}
				}
				char[] arr = endName.ToCharArray();
				Array.Reverse(arr);
				endName = new string(arr);
				return fileName + ".." + endName + ext;
			}
			return text + ext;
		}

		/// <summary>
		/// Stops any active playback before initializing. mPlayInitFlag records whether PlayInit
		/// succeeded, meaning a non-negative status, and the other Wrap methods check it before
		/// calling the player.
		/// </summary>
		private static long WrapPlayInit(string str, bool bSphereImage, int X, int Y)
		{
			long nStatus = 0L;
			WrapPlayStop();
			nStatus = PlayInit(str, bSphereImage, X, Y);
			if (nStatus < 0)
			{
				mPlayInitFlag = false;
			}
			else
			{
				mPlayInitFlag = true;
			}
			return nStatus;
		}

		/// <summary>
		/// Returns false without calling PlayStart when no successful PlayInit is in effect.
		/// </summary>
		private static bool WrapPlayStart(long st, int sound_flg)
		{
			if (!mPlayInitFlag)
			{
				return false;
			}
			PlayStart(st, sound_flg);
			return true;
		}

		/// <summary>
		/// Clears mPlayInitFlag after stopping, so WrapPlayStart must be preceded by another
		/// WrapPlayInit.
		/// </summary>
		private static bool WrapPlayStop()
		{
			if (!mPlayInitFlag)
			{
				return false;
			}
			PlayStop();
			mPlayInitFlag = false;
			return true;
		}

		/// <summary>
		/// Returns -1 when the player is not initialized. Otherwise it returns what PlayPause
		/// returns.
		/// </summary>
		private static long WrapPlayPause()
		{
			if (!mPlayInitFlag)
			{
				return -1L;
			}
			return PlayPause();
		}

		/// <summary>
		/// Returns the given position when the player is not initialized, so the caller keeps its
		/// current position.
		/// </summary>
		private static long WrapPlayPause(long pos)
		{
			if (!mPlayInitFlag)
			{
				return pos;
			}
			return PlayPause();
		}

		private static bool WrapDispNextFrame()
		{
			if (!mPlayInitFlag)
			{
				return false;
			}
			DispNextFrame();
			return true;
		}

		/// <summary>
		/// Loops the background sound from the start, but only when Soundtype is 1.
		/// </summary>
		private void mMediaElement_MediaEnded(object sender, RoutedEventArgs e)
		{
			if (Soundtype == 1)
			{
				mMediaElement.Position = new TimeSpan(0L);
				mMediaElement.Play();
			}
		}

		/// <summary>
		/// The media element moves through three states: None when there is no sound file, init
		/// when a source is loaded but idle, and Start while playing. An empty file name leaves it
		/// in None, so MediaElementStart and MediaElementChange do nothing.
		/// </summary>
		private void MediaElementInit(string sBgmFileName)
		{
			if (mbMediaElementStatus == MediaElementStatus.MediaElementStatus_Start)
			{
				MediaElementStop();
			}
			if (sBgmFileName.Equals(string.Empty))
			{
				mbMediaElementStatus = MediaElementStatus.MediaElementStatus_None;
				return;
			}
			mMediaElement.Volume = 0.5;
			mMediaElement.Source = new Uri(sBgmFileName);
			mbMediaElementStatus = MediaElementStatus.MediaElementStatus_init;
		}

		/// <summary>
		/// Starts only from the init state and only when st lies within the range slider's bounds.
		/// The sound position is the offset from the lower bound, wrapped by the sound's length.
		/// Example: st 75500, lower 5000 and mlSoundTime 60000 give 70500, which wraps to 10500, so
		/// the sound starts at 0:00:10.500. bVol false starts it muted.
		/// </summary>
		private void MediaElementStart(long st, bool bVol)
		{
			long lower = (long)rangeSlider1.LowerSlider.Value;
			long upper = (long)rangeSlider1.UpperSlider.Value;
			if (bVol)
			{
				mMediaElement.Volume = 0.5;
			}
			else
			{
				mMediaElement.Volume = 0.0;
			}
			// A sound length of 0 skips the modulo, which avoids a divide by zero. The offset then
			// runs past the sound's end unwrapped.
			if (mbMediaElementStatus == MediaElementStatus.MediaElementStatus_init && st >= lower && st <= upper)
			{
				long pos = st - lower;
				if (mlSoundTime != 0L)
				{
					pos %= mlSoundTime;
				}
				int ms = (int)(pos % 1000);
				pos /= 1000;
				int s = (int)(pos % 60);
				pos /= 60;
				int m = (int)(pos % 60);
				pos /= 60;
				int h = (int)(pos % 24);
				pos /= 24;
				int d = (int)pos;
				TimeSpan span = new TimeSpan(d, h, m, s, ms);
				mMediaElement.Play();
				mMediaElement.Position = span;
				mbMediaElementStatus = MediaElementStatus.MediaElementStatus_Start;
			}
		}

		/// <summary>
		/// Returns to init rather than None, so the same source can be started again.
		/// </summary>
		private void MediaElementStop()
		{
			if (mbMediaElementStatus == MediaElementStatus.MediaElementStatus_Start)
			{
				mMediaElement.Stop();
				mbMediaElementStatus = MediaElementStatus.MediaElementStatus_init;
			}
		}

		/// <summary>
		/// Called as the playback position moves. It starts the sound when the position enters the
		/// slider range and stops it when the position leaves. While the state is None, nothing
		/// happens.
		/// </summary>
		private void MediaElementChange(long st)
		{
			long lower = (long)rangeSlider1.LowerSlider.Value;
			long upper = (long)rangeSlider1.UpperSlider.Value;
			switch (mbMediaElementStatus)
			{
			case MediaElementStatus.MediaElementStatus_init:
				if (st >= lower && st <= upper)
				{
					MediaElementStart(st, bVol: true);
				}
				break;
			case MediaElementStatus.MediaElementStatus_Start:
				if (st < lower || st > upper)
				{
					MediaElementStop();
				}
				break;
			}
		}

		/// <summary>
		/// The hook and USB registration need the native window handle, which does not exist before
		/// this point in the window's setup. The message hook installed is HwndHandler.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			if (source != null)
			{
				IntPtr handle = source.Handle;
				source.AddHook(HwndHandler);
				UsbNotification.RegisterUsbDeviceNotification(handle);
			}
		}

		/// <summary>
		/// Counts how many times the mask can be halved before it reaches zero, which gives the
		/// position of its highest set bit. Mask 8 halves to 4, 2, 1 and then 0, so the count is 3
		/// and the letter is 'D'. Masks 1 and 0 both give 'A', and a bit at position 26 or above
		/// gives '?'.
		/// </summary>
		private static char DriveMaskToLetter(int mask)
		{
			string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			int cnt = 0;
			for (int dev = mask / 2; dev != 0; dev /= 2)
			{
				cnt++;
			}
			char letter;
			if (cnt < letters.Length)
			{
				letter = letters[cnt];
			}
			else
			{
				letter = '?';
			}
			return letter;
		}

		/// <summary>
		/// Works only for device-interface broadcasts and returns an empty string for any other
		/// device type. It keeps dbcc_name up to the first '{'. A name without '{' makes Substring
		/// throw.
		/// </summary>
		private string GetDeviceName(IntPtr lparam)
		{
			string DeviceName = string.Empty;
			if (((DEV_BROADCAST_HDR)Marshal.PtrToStructure(lparam, typeof(DEV_BROADCAST_HDR))).dbch_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
			{
				DEV_BROADCAST_DEVICEINTERFACE dbcd = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(lparam, typeof(DEV_BROADCAST_DEVICEINTERFACE));
				string strName = new string(dbcd.dbcc_name);
				DeviceName = strName.Substring(0, strName.IndexOf('{'));
			}
			return DeviceName;
		}

		/// <summary>
		/// Same type check as GetDeviceName, but it returns the whole dbcc_name.
		/// </summary>
		private string GetDeviceInterfacePath(IntPtr lparam)
		{
			string DeviceName = string.Empty;
			if (((DEV_BROADCAST_HDR)Marshal.PtrToStructure(lparam, typeof(DEV_BROADCAST_HDR))).dbch_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
			{
				DEV_BROADCAST_DEVICEINTERFACE dbcd = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(lparam, typeof(DEV_BROADCAST_DEVICEINTERFACE));
				DeviceName = new string(dbcd.dbcc_name);
			}
			return DeviceName;
		}

		/// <summary>
		/// Handles message 74, whose lParam ReceiveString reads as a COPYDATASTRUCT. It passes the
		/// string on to ReceiveMessage and marks the message handled. Every message returns zero.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == 74)
			{
				ReceiveMessage(ReceiveString(lParam));
				handled = true;
			}
			return IntPtr.Zero;
		}

		private bool IsMove { get; set; }

		private string commandArgs { get; set; }

		/// <summary>
		/// Reads the string another process sent and stores it in commandArgs. A name with a valid
		/// extension only updates the LastPath setting. An invalid one shows an error, but first,
		/// if an edit mode is active, it offers the unsaved-edit dialog for that mode. It always
		/// returns the raw string, which ReceiveMessage checks again.
		/// </summary>
		private string ReceiveString(IntPtr lParam)
		{
			App.COPYDATASTRUCT cds = (App.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(App.COPYDATASTRUCT));
			commandArgs = cds.lpData;
			if (!IsValidFileExtension(commandArgs))
			{
				WFMessage messageWindow = new WFMessage();
				// Only one branch runs, checked in this order: highlight edit, highlight generate,
				// trimming, effect, sound. Each pauses playback, attaches its own handlers to the
				// dialog's buttons, and shows it modally. In the first two branches the play
				// slider is put back after pausing, so the pause does not move the position.
				if (isFirstEditHighlight)
				{
					RadioButton menuRadioButton_old = menuRadioButton;
					ResetControlWithout();
					GetControlBeforeWithout(ListFolderLocal.DirectoryTree.Items[0]);
					messageWindow.BtnClosingClick += HighlightEdit_BtnClosingClick;
					messageWindow.BtnCancelClick += HighlightEdit_BtnCancelClick;
					messageWindow.BtnSaveClick += HighlightEdit_BtnSaveClick;
					messageWindow.BtnContinuesWithoutClick += HighlightEdit_BtnContinuesWithoutClick;
					messageWindow.Owner = this;
					messageWindow.ShowInTaskbar = false;
					messageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					double old_sldPlay = sldPlay.Value;
					Button_Click_Pause(null, null);
					sldPlay.Value = old_sldPlay;
					IsButtonClick = true;
					messageWindow.ShowDialog();
					// A dialog Status of 0 restores the menu selection saved before
					// ResetControlWithout.
					if (messageWindow.Status == 0)
					{
						menuRadioButton = menuRadioButton_old;
					}
				}
				else if (isFirstEditHighlightGen)
				{
					RadioButton menuRadioButton_old2 = menuRadioButton;
					ResetControlWithout();
					GetControlBeforeWithout(ListFolderLocal.DirectoryTree.Items[0]);
					messageWindow.BtnClosingClick += HighlightGen_BtnClosingClick;
					messageWindow.BtnCancelClick += HighlightGen_BtnCancelClick;
					messageWindow.BtnSaveClick += HighlightGen_BtnSaveClick;
					messageWindow.BtnContinuesWithoutClick += HighlightGen_BtnContinuesWithoutClick;
					messageWindow.Owner = this;
					messageWindow.ShowInTaskbar = false;
					messageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					double old_sldPlay2 = sldPlay.Value;
					Button_Click_Pause(null, null);
					sldPlay.Value = old_sldPlay2;
					messageWindow.ShowDialog();
					if (messageWindow.Status == 0)
					{
						menuRadioButton = menuRadioButton_old2;
					}
				}
				else if (isTrimmingClipSelected)
				{
					RadioButton menuRadioButton_old3 = menuRadioButton;
					ResetControlWithout();
					GetControlBeforeWithout(ListFolderLocal.DirectoryTree.Items[0]);
					messageWindow.BtnClosingClick += TrimmingClip_BtnClosingClick;
					messageWindow.BtnCancelClick += TrimmingClip_BtnCancelClick;
					messageWindow.BtnSaveClick += TrimmingClip_BtnSaveClick;
					messageWindow.BtnContinuesWithoutClick += TrimmingClip_BtnContinuesWithoutClick;
					messageWindow.Owner = this;
					messageWindow.ShowInTaskbar = false;
					messageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					Button_Click_Pause(null, null);
					messageWindow.ShowDialog();
					if (messageWindow.Status == 0)
					{
						menuRadioButton = menuRadioButton_old3;
					}
				}
				else if (isEffectSelected)
				{
					RadioButton menuRadioButton_old4 = menuRadioButton;
					ResetControlWithout();
					GetControlBeforeWithout(ListFolderLocal.DirectoryTree.Items[0]);
					messageWindow.BtnClosingClick += EffectAdd_BtnClosingClick;
					messageWindow.BtnCancelClick += EffectAdd_BtnCancelClick;
					messageWindow.BtnSaveClick += EffectAdd_BtnSaveClick;
					messageWindow.BtnContinuesWithoutClick += EffectAdd_BtnContinuesWithoutClick;
					messageWindow.Owner = this;
					messageWindow.ShowInTaskbar = false;
					messageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					Button_Click_Pause(null, null);
					messageWindow.ShowDialog();
					if (messageWindow.Status == 0)
					{
						menuRadioButton = menuRadioButton_old4;
					}
				}
				else if (isSoundAddSelected)
				{
					RadioButton menuRadioButton_old5 = menuRadioButton;
					ResetControlWithout();
					GetControlBeforeWithout(ListFolderLocal.DirectoryTree.Items[0]);
					messageWindow.BtnClosingClick += SoundAdd_BtnClosingClick;
					messageWindow.BtnCancelClick += SoundAdd_BtnCancelClick;
					messageWindow.BtnSaveClick += SoundAdd_BtnSaveClick;
					messageWindow.BtnContinuesWithoutClick += SoundAdd_BtnContinuesWithoutClick;
					messageWindow.Owner = this;
					messageWindow.ShowInTaskbar = false;
					messageWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					Button_Click_Pause(null, null);
					messageWindow.ShowDialog();
					if (messageWindow.Status == 0)
					{
						menuRadioButton = menuRadioButton_old5;
					}
				}
				// In edit mode the error box and the jump to the first tree root run only if
				// neither the dialog nor the save or progress status is 0. Outside edit mode the
				// dialog was never shown, so its Status is the value it had when constructed.
				if (isFirstEditHighlight || isFirstEditHighlightGen || isTrimmingClipSelected || isEffectSelected || isSoundAddSelected)
				{
					if (messageWindow.Status != 0 && CommonSaveDialog_Status != 0 && ProgressDialog_Status != 0)
					{
						CustomMessageBox customMessageBox = new CustomMessageBox();
						customMessageBox.Show(KeyMissionUtility.Properties.Resources.M_861 + Environment.NewLine + Path.GetFileName(cds.lpData), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).IsSelected = true;
						ResetEditFlags();
					}
				}
				else if (messageWindow.Status != 0)
				{
					CustomMessageBox customMessageBox2 = new CustomMessageBox();
					customMessageBox2.Show(KeyMissionUtility.Properties.Resources.M_861 + Environment.NewLine + Path.GetFileName(cds.lpData), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					((BindDirectory)ListFolderLocal.DirectoryTree.Items[0]).IsSelected = true;
					ResetEditFlags();
				}
			}
			else
			{
				// The setting holds the folder with a trailing backslash, and GetDirectoryConfig
				// then reloads it.
				SetAppConfig("LastPath", Path.GetDirectoryName(commandArgs) + "\\");
				BindDirectory.GetDirectoryConfig("LastPath");
			}
			return cds.lpData;
		}

		/// <summary>
		/// Runs a chain of guards before acting on a received path. The app must be able to take a
		/// path, and the extension and file must be valid. Tag setting must not be checked, and the
		/// path must not start with a separator, which rules out UNC paths. The file must not
		/// already be the selected one while no movie plays, and no edit confirmation may be
		/// pending.
		/// </summary>
		private void ReceiveMessage(string filePath)
		{
			if (!this.CanReceiveFilePath())
			{
				return;
			}
			if (!IsValidFileExtension(filePath))
			{
				return;
			}
			if (!File.Exists(filePath))
			{
				return;
			}
			bool? isChecked = rbTagSetting.IsChecked;
			if (isChecked.GetValueOrDefault() && isChecked.HasValue)
			{
				return;
			}
			string directory = Path.GetDirectoryName(filePath);
			if (directory.StartsWith(Path.DirectorySeparatorChar.ToString()))
			{
				return;
			}
			LVData LVDATA = null;
			if (listMediaLocal.SelectedItems.Count > 0)
			{
				LVDATA = (LVData)listMediaLocal.SelectedItems[0];
			}
			else
			{
				LVDATA = new LVData();
			}
			BindDirectory SelectedDirectoryItem = ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory;
			if (!IsMoviePlay)
			{
				// The folder path is expected to end in a separator, since the item name is
				// appended directly. The comparison ignores case, and an empty LVData stands in
				// when nothing is selected.
				string filepath = SelectedDirectoryItem.Path + LVDATA.Name;
				if (filepath.ToUpper().Equals(filePath.ToUpper()))
				{
					return;
				}
			}
			if (isConfirmEditing)
			{
				return;
			}
			// An active recording is paused instead of running DropProcess.
			if (isRecording)
			{
				ChangePauseVideo(null);
			}
			else
			{
				DropProcess();
			}
			if (CommonSaveDialog_Status != 0 && ProgressDialog_Status != 0)
			{
				radioLocal.IsChecked = true;
				raditoLocal_Click(null, null);
				string PreFileDirKm = Path.GetDirectoryName(filePath) + "\\";
				// A file in a different folder resets the folder tree and keeps the path in
				// exDispFilePath for display once the tree reloads. A file in the current folder
				// is selected right away.
				if (!SelectedDirectoryItem.Path.ToUpper().Equals(PreFileDirKm.ToUpper()))
				{
					g_Path = directory;
					if (!g_Path.EndsWith("\\"))
					{
						g_Path += "\\";
					}
					SetAppConfig("LastPath", g_Path);
					listMediaLocal.SelectedItem = null;
					exDispFilePath = filePath;
					bdirectory = new BindDirectoryList();
					ListFolderLocal.DirectoryTree.ItemsSource = bdirectory;
				}
				else
				{
					listMediaLocal.SelectedItem = null;
					dispSelectFile(Path.GetFileName(filePath));
				}
			}
		}

		private void MainWindowView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			PrintSlider();
		}

		/// <summary>
		/// Sends the operation with the object handle as its one parameter and ignores the response
		/// code. It always returns 0.
		/// </summary>
		private int PTP_CancelTransferObject(int objId)
		{
			int operationId = 4116;
			uint responder = 0u;
			int[] inParametor = new int[3] { objId, 0, 0 };
			XcSendOperation((ushort)operationId, inParametor, 1, ref responder, VARENUM.VT_VOID, MTP_DIRECTION.DIRECT_RI, out var nRet);
			return 0;
		}

		private int PTP_DeleteObject(int objId)
		{
			// Holding syncPtpObject keeps this operation from overlapping with others that take
			// the same lock.
			lock (syncPtpObject)
			{
				uint responder = 0u;
				int[] inParametor = new int[3] { objId, 0, 0 };
				XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_DELETEOBJECT, inParametor, 1, ref responder, VARENUM.VT_VOID, MTP_DIRECTION.DIRECT_RI, out var nRet);
				// Response OK means success and returns 0. INVALIDOBJECTHANDLE returns 1. Any other
				// code throws IOException.
				switch (nRet)
				{
				case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK:
					return 0;
				case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE:
					return 1;
				default:
					throw new IOException();
				}
			}
		}

		/// <summary>
		/// Requests the object's thumbnail into a buffer of THUMB_MAX_LEN bytes. On OK, File.Create
		/// overwrites any existing file at dstPath with the buffer's contents.
		/// </summary>
		private int PTP_TransferObject(ref PTP_ObjectInfo objinfo, ref string dstPath)
		{
			byte[] result = new byte[GlobelDefine.THUMB_MAX_LEN];
			int[] inParametor = new int[3] { (int)objinfo.Id, 0, 0 };
			XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETTHUMB, inParametor, 1, result, VARENUM.VT_STREAM, MTP_DIRECTION.DIRECT_RI, out var nRet);
			switch (nRet)
			{
			case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK:
			{
				using (BinaryWriter bw = new BinaryWriter(File.Create(dstPath)))
				{
					bw.Write(result);
				}
				return 0;
			}
			case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE:
				return 1;
			default:
				throw new IOException();
			}
		}

		/// <summary>
		/// Fetches the object-info dataset and reads bytes 8 to 11 as a little-endian 32-bit size.
		/// It returns (size / IMAGE_MAX_LEN + 1) * 2, using whole-number division. A size of 2.5
		/// times IMAGE_MAX_LEN gives (2 + 1) * 2 = 6, and any size on OK gives at least 2.
		/// </summary>
		private int PTP_TransferImageObject_GetSize(uint objinfoId, string dstPath)
		{
			lock (syncPtpObject)
			{
				byte[] result = new byte[GlobelDefine.MAX_LEN];
				uint[] inParameter = new uint[3] { objinfoId, 0u, 0u };
				XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETOBJECTINFO, inParameter, 1, result, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out var nRet);
				switch (nRet)
				{
				case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK:
				{
					uint dataSize = (uint)(result[8] + (result[9] << 8) + (result[10] << 16) + (result[11] << 24));
					uint len = (uint)((long)dataSize / GlobelDefine.IMAGE_MAX_LEN);
					return ((int)len + 1) * 2;
				}
				case (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_INVALIDOBJECTHANDLE:
					// INVALIDOBJECTHANDLE returns 1, which is below the success minimum of 2, so callers
					// can tell the two outcomes apart by value.
					return 1;
				default:
					throw new IOException();
				}
			}
		}
	}
}
