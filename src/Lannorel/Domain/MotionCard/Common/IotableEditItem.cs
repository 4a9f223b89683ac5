/*
 * Shows and edits one IO-table entry as a row of controls: a label with table index, card name and
 * direction, a name text box, an index combo, a keyword combo and a level button. UpdateControl
 * copies the properties into the controls, and editing the name or index writes back to IOTableP
 * through SetIOTableNotes and SetIOIndex. IOTableP must therefore be assigned before UpdateControl
 * or any edit. Once startTimer runs, every 500 ms the button shows the level looked up by name in
 * the table's buffered status dictionary, and a click writes the opposite level with SetIO.
 * Renaming and switching follow the logged-in user's authority.
 */
using HelperClass;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lannorel.Domain.MotionCard.Common
{
    public partial class IotableEditItem : UserControl
    {
        public CIOTable IOTableP { get; set; }
        public string IOCardName { get; set; } = "IO卡信息";
        public ushort IOIndex { get; set; } = 0;

        public int resCount { get; set; }
        public bool isname { get; set; }
        public string count { get; set; }
        /// <summary>
        /// Read only in the Load handler, so set these before the control is first shown; they
        /// enable the index and keyword combos.
        /// </summary>
        public bool UserSelectIOIndexFlag { get; set; } = false;
        public bool UserSelectIOKeyCboItemFlag { get; set; } = false;


        public ushort IOTableIndex { get; set; } = 0;
        /// <summary>
        /// Last level read for this name by the timer or a click; the click decides the level to
        /// write from it.
        /// </summary>
        ushort StatusP { get; set; } = 1;//由IOTABLE动态赋值
        public IOInOutEnum IOType { get; set; } = IOInOutEnum.In;//由IOTABLE条目赋值
        public string IONotesP { get; set; } = "";//由IOTABLE条目赋值
        public iotableKeywordeEnum IOKeyWord { get; set; } = iotableKeywordeEnum.IONormalKeyWord;

        public Color background { get; set; }
        public IotableEditItem()
        {
            InitializeComponent();
            // Replaces the timer the designer created; it stays off until startTimer.
            timer1 = new Timer(components);
            timer1.Interval = 500;
            timer1.Tick += Timer1_Tick1;
            timer1.Enabled = false;

            // Removing first keeps a single subscription on the shared instance for this handler;
            // Dispose removes it. A user already logged in sets the authority at once.
            UserController.Instance.Login -= UserController_Login;
            UserController.Instance.Login += UserController_Login;
            if (!(UserController.Instance.CurrentUser is null)) SetControlsEnable(UserController.Instance.CurrentUser.Auth);
        }

        private void UserController_Login(object sender, LoginEventArgs args)
        {
            SetControlsEnable(args.User.Auth);
        }

        /// <summary>
        /// Renaming and switching need an authority above OPERATOR; the login at creation and later
        /// login events change this.
        /// </summary>
        private void SetControlsEnable(AuthorityEnum auth)
        {
            this.TbxIOName.Enabled = auth > AuthorityEnum.OPERATOR;
            this.ButIODispAndAciton.Enabled = auth > AuthorityEnum.OPERATOR;
        }

        private void Timer1_Tick1(object sender, EventArgs e)
        {
            // Without a name or a table, the button keeps its last look.
            if (IONotesP.Length > 0 && IOTableP != null)
            {
                Dictionary<string, ushort> dic = IOTableP.getIOstatusDic(GetIOStatusWayEnum.FromBuffer);
                if (dic.ContainsKey(IONotesP))
                {
                    StatusP = IOTableP.getIOstatusDic(GetIOStatusWayEnum.FromBuffer)[IONotesP];

                    // A status equal to HighLevel's hash code shows red with the HighLevel text;
                    // any other status is green. The text changes only for exactly high or low, so
                    // another value keeps the previous text.
                    ButIODispAndAciton.BackColor = StatusP == IOLevelEnum.HighLevel.GetHashCode() ? Color.Red : Color.Green;
                    if (StatusP == IOLevelEnum.HighLevel.GetHashCode())
                        ButIODispAndAciton.Text = IOLevelEnum.HighLevel.ToString();
                    else if (StatusP == IOLevelEnum.LowLevel.GetHashCode())
                        ButIODispAndAciton.Text = IOLevelEnum.LowLevel.ToString();
                }
            }
        }

        ~IotableEditItem()
        {
            timer1.Stop();
        }
     
        #region
        public void UpdateControl()
        {
            // For table index 3 and an input this gives 3, the card name and In, comma-separated.
            LabIOCardInfo.Text = string.Format("{0},{1},{2}", IOTableIndex, IOCardName, IOType.ToString());
            TbxIOName.Text = IONotesP;
            comboBox1.Text = $"{IOIndex}";
        }

        /// <summary>
        /// Snapshot for callers; IOTableIndex is not filled in, unlike the struct sent by the name
        /// handler.
        /// </summary>
        public  IotableEditItemInfoStruct GetIOTableItemInfo()
        {
            try
            {
                return new IotableEditItemInfoStruct()
                {
                    IOCardName = this.IOCardName,
                    IOIndex = IOIndex,
                    IOType = IOType,
                    IONotes = IONotesP
                };

            }
            catch (Exception err)
            {
                throw (err);
            }
        }
        #endregion
        private void TbxIOName_TextChanged(object sender, EventArgs e)
        {
            IONotesP = ((TextBox)sender).Text;
            // When the new name equals a keyword name, the keyword combo selects it and IOKeyWord
            // takes it; any other name leaves IOKeyWord as it was.
            new enumHelper<iotableKeywordeEnum>().forEachEnumItem(s =>
            {
                if (IONotesP.Equals(s))
                {
                    CboIOType.SelectedItem = IONotesP;

                    IOKeyWord = new enumHelper<iotableKeywordeEnum>().stringToEnum(s);
                }

            });
            // Sent on every text change, so each keystroke updates the table's note for this
            // entry.
            IOTableP.SetIOTableNotes(new IotableEditItemInfoStruct()
            {
                IOCardName = this.IOCardName,
                IOIndex = this.IOIndex,
                IOTableIndex = this.IOTableIndex,
                IONotes = IONotesP,
                IOType = this.IOType
            });
        }

        private void IotableEditItem_Load(object sender, EventArgs e)
        {
            comboBox1.Enabled = UserSelectIOIndexFlag;
            CboIOType.Enabled = UserSelectIOKeyCboItemFlag;
            // Only inputs get keywords: the designer's items are replaced by the enum's item names
            // with the current keyword selected, while outputs get an empty list.
            if (IOType == IOInOutEnum.In)
            {
                CboIOType.Items.Clear();
                CboIOType.Items.AddRange(new enumHelper<iotableKeywordeEnum>().getEnumItemArray());
                CboIOType.SelectedItem = IOKeyWord.ToString();


            }
            else
            {
                CboIOType.Items.Clear();
            }
           
        }
        public void stopTimer()
        {
            timer1.Stop();
            timer1.Enabled = false;
        }
        /// <summary>
        /// Stopping before starting restarts the interval, so the first tick comes a full 500 ms
        /// after the call.
        /// </summary>
        public void startTimer()
        {
            timer1.Enabled = true;
            timer1.Stop();
            timer1.Start();
        }

        private void ButIODispAndAciton_Click(object sender, EventArgs e)
        {
            if (IOTableP != null && IONotesP.Length > 0)
            {
                // A name that is not a key in the status dictionary does nothing, as in the timer.
                Dictionary<string, ushort> dic = IOTableP.getIOstatusDic(GetIOStatusWayEnum.FromBuffer);
                if (!dic.ContainsKey(IONotesP)) return;
                StatusP = dic[IONotesP];
                // Toggles the level: a high reading writes false, and any other reading writes
                // true.
                if(StatusP == IOLevelEnum.HighLevel.GetHashCode())
                    IOTableP.SetIO(IONotesP, false);
                else
                    IOTableP.SetIO(IONotesP, true);

            }
        }

        private void CboIOType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
                ComboBox IOIndexComboBoxSelect = (ComboBox)sender;
                // A negative index means nothing is selected and is ignored. Otherwise the text
                // must parse as a ushort, so "7" makes IOIndex 7 before the table is told.
                if (IOIndexComboBoxSelect.SelectedIndex < 0) return;
                IOIndex = ushort.Parse(IOIndexComboBoxSelect.Text.Trim());

                IOTableP.SetIOIndex(IOTableIndex, IOIndex);
        }
    }
    /// <summary>
    /// start raises ioOutEvent with a null sender and a new IoOutdata whose fields keep their
    /// defaults; without subscribers it does nothing.
    /// </summary>
    public class EventioOut
    {

        public event EventHandler ioOutEvent;

        public void start()
        {

                if (ioOutEvent != null)
                    ioOutEvent(null, new IoOutdata());

        }
    }
    public class IoOutdata : EventArgs
    {
        public UInt16 IOTableIndex;
        public string IONotesP;

    }
}
