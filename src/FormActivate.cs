/*
 * Runs a product activation dialog: it collects a customer name, email, country and serial key,
 * looks the key up through a remote query endpoint, and decides whether this machine may be
 * activated. The lookup, update and insert are plain SQL statements appended to base addresses
 * held in globalVarIGN and sent as web requests, and the first reply line is split on '$' into
 * fields. A key is accepted when its product matches, its status is 'a', its registration date
 * plus valid months is not before a reference date, and this machine's MAC address is already
 * listed or the machine limit leaves room. On success the license state is written both to
 * persisted Settings and to globalVarIGN, and the form hides itself.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Mail;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Globalization;

namespace NordaTo
{
    public partial class FormActivate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 query from wininet that returns true when the system reports an internet
        /// connection; the flags written to Description are not used by checkNetConnection.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);


        #region "Required Components"

        /// <summary>
        /// Holds components created with the form; Dispose releases them when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Button btnLater;
        internal System.Windows.Forms.Button btnActNow;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnBuyNow;
        private System.Windows.Forms.TextBox txtbSerial;
        private System.Windows.Forms.TextBox txtbName;
        /// <summary>
        /// Item 0 is a heading entry, not a country; validation rejects index 0 and -1, and the
        /// Load handler selects 0 so the heading shows first.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbCountry;
        private System.Windows.Forms.TextBox txtbMail;
        private System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.PictureBox pictureBox2;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Label label4;

        #endregion

        /// <summary>
        /// Builds the controls and wires their event handlers; nothing is validated or fetched
        /// until a button is pressed.
        /// </summary>
        public FormActivate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides instead of closing, so the form instance and whatever the user typed stay alive
        /// for a later Show.
        /// </summary>
        private void btnLater_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Doubles each single quote so ab'c becomes ab''c inside a quoted SQL literal; null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Validates the four inputs in order, stopping at the first failure with a message and
        /// focus on that field; placeholder texts count as empty. Only when all pass does it query
        /// the key, so no request is sent for incomplete input.
        /// </summary>
        private void btnActNow_Click(object sender, EventArgs e)
        {

            if (txtbName.Text == "" || txtbName.Text == "Customer Name")
            {
                // Focus moves before Clear, so the placeholder is removed and the caret sits in an
                // empty box.
                MessageBox.Show("Please Enter Your Customer Name", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtbName.Focus();
                txtbName.Clear();
            }
            else if (txtbSerial.Text == "" || txtbSerial.Text == "Activation Key")
            {
                MessageBox.Show("Please Enter Your Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtbSerial.Focus();
                txtbSerial.Clear();
            }
            else if (cmbCountry.SelectedIndex == -1 || cmbCountry.SelectedIndex == 0)
            {
                // Index 0 is the heading item, so it counts as no selection just like -1.
                MessageBox.Show("Please Select Your Country", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cmbCountry.Focus();
            }
            else if (txtbMail.Text == "" || txtbMail.Text == "Email Id")
            {
                MessageBox.Show("Please Enter Your Email Address", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtbMail.Focus();
            }
            else if (IsValid(txtbMail.Text) == false)
            {
                // Reached only with non-empty, non-placeholder text, so IsValid always has a real
                // string to parse.
                MessageBox.Show("Please Enter a Valid Email Address", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtbMail.Focus();
                txtbMail.Clear();
            }
            else
            {
                // Connection state is checked here before the lookup and again before each write,
                // so each request is preceded by its own check.
                bool netAvl = checkNetConnection();
                    // The escaped key is reused in the select, update and insert statements.
                    string serKey = EscapeSql(txtbSerial.Text);
                    if (netAvl == true)
                {
                    // Queries the key's row; the reply is read as one line of '$'-separated fields
                    // in the order the code indexes below.
                    string reqselectString = "SELECT machine_limits, mac, reg_date, valid_month,licence_type,status,product_id FROM serial_key WHERE serial_key = '" + serKey + "'";
                    WebRequest selectRequest = WebRequest.Create(globalVarIGN.selectData + reqselectString);
                    // Timeout is in milliseconds, so 600000 allows ten minutes; GetResponse blocks
                    // the UI thread until the reply arrives or the timeout passes.
                    selectRequest.Timeout = 600000;
                    WebResponse response = selectRequest.GetResponse();
                    Stream dataStreamH = response.GetResponseStream();
                    StreamReader readerH = new StreamReader(dataStreamH);
                    string responseFromServerH = readerH.ReadLine();
                    // A null first line means the reply body was empty, which is treated as an
                    // unknown key.
                    if (responseFromServerH == null)
                    {
                        MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        txtbSerial.SelectAll();
                    }
                    else
                    {
                        // Fields read below: 0 machine limit, 1 comma-joined MAC list, 2
                        // registration date, 3 valid months, 4 licence type, 5 status, 6 product
                        // id, 7 reference date in yyyy-MM-dd.
                        var values = responseFromServerH.Split('$'); // machine_limits, mac, reg_date, valid_month
                        // The key must belong to this application: field 6 is compared exactly,
                        // case included, with Application.ProductName.
                        if (values[6] == Application.ProductName)
                        {
                            // An empty limit, month count, type or status each give the same
                            // invalid-key message; the MAC list and registration date may be
                            // empty.
                            if (values[0] == "")
                            {
                                MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                txtbSerial.SelectAll();
                            }
                            else if (values[3] == "")
                            {
                                MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                txtbSerial.SelectAll();
                            }
                            else if (values[4] == "")
                            {
                                MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                txtbSerial.SelectAll();
                            }
                            else if (values[5] == "")
                            {
                                MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                txtbSerial.SelectAll();
                            }
                            else
                            {
                                // Limit and months must parse as 16-bit integers; text that is not
                                // numeric or is outside that range throws from Convert.ToInt16,
                                // which this handler does not catch.
                                var mcLimit = Convert.ToInt16(values[0]);
                                var valMonth = Convert.ToInt16(values[3]);
                                var licType = values[4];
                                var blockStatus = true;
                                // Field 7 must match yyyy-MM-dd exactly under the invariant
                                // culture; it is the date the validity window is compared against.
                                var expDate = DateTime.ParseExact(values[7], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                                // Any status other than 'a' stops here, so blockStatus is always
                                // false by the time it is saved.
                                if (values[5] == "a")
                                {
                                    blockStatus = false;
                                }
                                else
                                {
                                    MessageBox.Show("Your serial key already blocked", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }

                                // Splitting on ',' gives the number of machines already
                                // registered; an empty list is handled before this count is used.
                                var macArr = values[1].Split(',');
                                // Without a stored registration date, the reference date is used
                                // as the start of the window.
                                var regDate = expDate.Date;
                                // Colon-separated MAC of this machine, compared below against the
                                // stored list.
                                var mac = GetMACAddress();
                                if (values[2] != "")
                                {
                                    regDate = DateTime.ParseExact(values[2], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                                }
                                // End of the validity window: a regDate on the 15th with
                                // valid_month 6 gives the 15th six months later, and a reference
                                // date one day after that makes manuDate smaller, so the key is
                                // reported expired and nothing is written.
                                DateTime manuDate = regDate.AddMonths(valMonth);
                                if (manuDate < expDate.Date)
                                {
                                    MessageBox.Show("Serial Key has been expired", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }

                                // First activation, with no machine registered yet: this MAC and
                                // the registration date are written to the key row before the
                                // customer row is inserted, and the method returns here whatever
                                // the outcome.
                                if (values[1] == "")
                                {
                                    // Builds yyyy-MM-dd; the year needs no padding, and month and
                                    // day are padded to two digits.
                                    var expStr = regDate.Date.Year + "-" + regDate.Date.Month.ToString("00") + "-" + regDate.Date.Day.ToString("00");
                                    var hostName = Dns.GetHostName();
                                    // Takes the first address the host name resolves to.
                                    var myIP = Dns.GetHostByName(hostName).AddressList[0].ToString();
                                    netAvl = checkNetConnection();
                                    if (netAvl == true)
                                    {
                                        var requpdateString = "UPDATE serial_key set mac='" + mac + "', reg_date='" + expStr + "',ip='" + myIP + "' WHERE serial_key = '" + serKey + "'";
                                        WebRequest updateRequest = WebRequest.Create(globalVarIGN.updateData + requpdateString);
                                        updateRequest.Timeout = 600000;
                                        WebResponse responseu = updateRequest.GetResponse();
                                        Stream dataStreamu = responseu.GetResponseStream();
                                        StreamReader readeru = new StreamReader(dataStreamu);
                                        string responseFromServeru = readeru.ReadLine();
                                        // Only the exact reply text 'Updated' counts as success;
                                        // any other reply leaves the form open with no message.
                                        if (responseFromServeru == "Updated")
                                        {
                                            var macL = GetMACAddress();
                                            // Name and email are escaped; the country is the text
                                            // of the selected list item.
                                            var reqinsertString = "INSERT INTO customer (cust_name, email, country, serial_key,mac,ip,reg_date) VALUES('" + EscapeSql(txtbName.Text) + "', '" + EscapeSql(txtbMail.Text) + "', '" + cmbCountry.SelectedItem + "', '" + serKey + "','" + macL + "','" + myIP + "','" + expStr + "')";
                                            WebRequest insertRequest = WebRequest.Create(globalVarIGN.insertData + reqinsertString);
                                            insertRequest.Timeout = 600000;
                                            // The insert reply is fetched but not read, so
                                            // activation proceeds whether or not the customer row
                                            // was stored.
                                            WebResponse responseI = insertRequest.GetResponse();
                                            // Persisted settings survive a restart; the serial key
                                            // is stored only here, not in globalVarIGN.
                                            NordaTo.Properties.Settings.Default.productActivated = true;
                                            NordaTo.Properties.Settings.Default.productBlocked = blockStatus;
                                            NordaTo.Properties.Settings.Default.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                            NordaTo.Properties.Settings.Default.licenseType = licType;
                                            NordaTo.Properties.Settings.Default.serialKey = txtbSerial.Text;
                                            NordaTo.Properties.Settings.Default.Save();
                                            // globalVarIGN mirrors the saved state for the current
                                            // run.
                                            globalVarIGN.productActivated = true;
                                            globalVarIGN.productBlocked = blockStatus;
                                            // Formatted the same way as the persisted value, so
                                            // both copies agree.
                                            globalVarIGN.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                            globalVarIGN.licenseType = licType;
                                            MessageBox.Show("Product Registered Successfully." + Environment.NewLine + "Restart the Application to use full version features…", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            this.Hide();
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Please check your internet connection", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                    return;
                                }
                                // Machine already registered: activation is restored locally with
                                // no server write. Contains is a substring test on the
                                // comma-joined list.
                                if (values[1].Contains(mac))
                                {
                                    NordaTo.Properties.Settings.Default.productActivated = true;
                                    NordaTo.Properties.Settings.Default.productBlocked = blockStatus;
                                    NordaTo.Properties.Settings.Default.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                    NordaTo.Properties.Settings.Default.licenseType = licType;
                                    NordaTo.Properties.Settings.Default.serialKey = txtbSerial.Text;
                                    NordaTo.Properties.Settings.Default.Save();
                                    globalVarIGN.productActivated = true;
                                    globalVarIGN.productBlocked = blockStatus;
                                    globalVarIGN.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                    globalVarIGN.licenseType = licType;
                                    MessageBox.Show("Product Registered Successfully." + Environment.NewLine + "Restart the Application to use full version features…", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    this.Hide();
                                }
                                else if (mcLimit > macArr.Count())
                                {
                                    // Room is left under the limit: with limit 3 and list A,B the
                                    // count is 2, so this MAC C is appended as A,B,C and written
                                    // back; with limit 2 the else branch reports an invalid key
                                    // instead.
                                    mac = values[1] + "," + mac;
                                    // Here regDate comes from the stored date when one exists, so
                                    // the existing registration date is written back unchanged.
                                    var expStr = regDate.Date.Year + "-" + regDate.Date.Month.ToString("00") + "-" + regDate.Date.Day.ToString("00");
                                    var hostName = Dns.GetHostName();
                                    var myIP = Dns.GetHostByName(hostName).AddressList[0].ToString();
                                    netAvl = checkNetConnection();
                                    if (netAvl == true)
                                    {
                                        var requpdateString = "UPDATE serial_key set mac='" + mac + "', reg_date='" + expStr + "',ip='" + myIP + "' WHERE serial_key = '" + serKey + "'";
                                        WebRequest updateRequest = WebRequest.Create(globalVarIGN.updateData + requpdateString);
                                        updateRequest.Timeout = 600000;
                                        WebResponse responseu = updateRequest.GetResponse();
                                        Stream dataStreamu = responseu.GetResponseStream();
                                        StreamReader readeru = new StreamReader(dataStreamu);
                                        string responseFromServeru = readeru.ReadLine();
                                        if (responseFromServeru == "Updated")
                                        {
                                            var macL = GetMACAddress();
                                            // Each newly added machine also inserts its own
                                            // customer row with the same serial key.
                                            var reqinsertString = "INSERT INTO customer (cust_name, email, country, serial_key,mac,ip,reg_date) VALUES('" + EscapeSql(txtbName.Text) + "', '" + EscapeSql(txtbMail.Text) + "', '" + cmbCountry.SelectedItem + "', '" + serKey + "','" + macL + "','" + myIP + "','" + expStr + "')";
                                            WebRequest insertRequest = WebRequest.Create(globalVarIGN.insertData + reqinsertString);
                                            insertRequest.Timeout = 600000;
                                            WebResponse responseI = insertRequest.GetResponse();
                                            NordaTo.Properties.Settings.Default.productActivated = true;
                                            NordaTo.Properties.Settings.Default.productBlocked = blockStatus;
                                            NordaTo.Properties.Settings.Default.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                            NordaTo.Properties.Settings.Default.licenseType = licType;
                                            NordaTo.Properties.Settings.Default.serialKey = txtbSerial.Text;
                                            NordaTo.Properties.Settings.Default.Save();
                                            globalVarIGN.productActivated = true;
                                            globalVarIGN.productBlocked = blockStatus;
                                            globalVarIGN.expiryDate = manuDate.Year.ToString("00") + "-" + manuDate.Month.ToString("00") + "-" + manuDate.Day.ToString("00");
                                            globalVarIGN.licenseType = licType;
                                            MessageBox.Show("Product Registered Successfully." + Environment.NewLine + "Restart the Application to use full version features…", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            this.Hide();
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Please check your internet connection", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                }
                                else
                                {
                                    // The limit is reached and this MAC is not in the list.
                                    MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    txtbSerial.SelectAll();
                                }
                            }
                        }
                        else
                        {
                            // Product id mismatch: the key exists but belongs to another product.
                            MessageBox.Show("Please Enter a Valid Serial Key", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            txtbSerial.SelectAll();
                        }
                    }
                }
                else
                {
                    // No connection at the first check, so no request is made.
                    MessageBox.Show("Please check your internet connection", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Relies on the MailAddress constructor throwing FormatException for a malformed address;
        /// the parsed object itself is discarded.
        /// </summary>
        public bool IsValid(string mailAddress)
        {
            try
            {
                var mail = new System.Net.Mail.MailAddress(mailAddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Wrapper that discards the connection-description flags and returns only the boolean.
        /// </summary>
        public static bool checkNetConnection()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }

        /// <summary>
        /// Loops over all adapters but keeps the first non-empty physical address, so adapters
        /// whose address text is empty are passed over.
        /// </summary>
        public static string GetMACAddress()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            String sMacAddress = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                if (sMacAddress == String.Empty)// only return MAC Address from first card
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            // Puts a colon after every two hex characters: 001A2B3C4D5E becomes 00:1A:2B:3C:4D:5E:
            // before the trailing colon is removed.
            sMacAddress = System.Text.RegularExpressions.Regex.Replace(sMacAddress, ".{2}", "$0:");
            // Requires a non-empty string; with no address found, Length - 1 is -1 and Remove
            // throws ArgumentOutOfRangeException.
            sMacAddress = sMacAddress.Remove(sMacAddress.Length - 1, 1);
            return sMacAddress;
        }
        /// <summary>
        /// Selects the heading item so the country list starts unchosen, and puts the product name
        /// in the title label.
        /// </summary>
        private void FormActivate_Load(object sender, EventArgs e)
        {
            cmbCountry.SelectedIndex = 0;
            label4.Text = "Register " + Application.ProductName;
        }

        /// <summary>
        /// Rejects digits, symbols and punctuation as they are typed, while letters, spaces and
        /// control keys such as Backspace pass; setting Handled drops the key. Only typed keys are
        /// filtered.
        /// </summary>
        private void txtbName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsNumber(e.KeyChar) || char.IsSymbol(e.KeyChar) || char.IsPunctuation(e.KeyChar))
            {
                MessageBox.Show("Only Letter are allowed", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The Click handlers clear a box only while it still shows its placeholder, so typed text
        /// is kept.
        /// </summary>
        private void txtbName_Click(object sender, EventArgs e)
        {
            if (txtbName.Text == "Customer Name")
            {
                txtbName.Clear();
            }
        }

        private void txtbMail_Click(object sender, EventArgs e)
        {
            if (txtbMail.Text == "Email Id")
            {
                txtbMail.Clear();
            }
        }

        private void txtbSerial_Click(object sender, EventArgs e)
        {
            if (txtbSerial.Text == "Activation Key")
            {
                txtbSerial.Clear();
            }
        }

        /// <summary>
        /// The Leave handlers restore the placeholder when a box is left empty, which
        /// btnActNow_Click then treats as missing input.
        /// </summary>
        private void txtbName_Leave(object sender, EventArgs e)
        {
            if (txtbName.Text == "")
            {
                txtbName.Text = "Customer Name";
            }
        }

        private void txtbMail_Leave(object sender, EventArgs e)
        {
            if (txtbMail.Text == "")
            {
                txtbMail.Text = "Email Id";
            }
        }

        private void txtbSerial_Leave(object sender, EventArgs e)
        {
            if (txtbSerial.Text == "")
            {
                txtbSerial.Text = "Activation Key";
            }
        }

        /// <summary>
        /// Opens the purchase page in the default browser through the shell.
        /// </summary>
        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor-shop.example/product/buy-eml-converter.html");
        }
        
        /// <summary>
        /// Creates the controls, sets their layout and placeholder texts, fills the country list
        /// with the heading at index 0, and wires the Click, Leave, KeyPress and Load handlers the
        /// rest of the form relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormActivate));
            this.btnLater = new System.Windows.Forms.Button();
            this.btnActNow = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBuyNow = new System.Windows.Forms.Button();
            this.txtbSerial = new System.Windows.Forms.TextBox();
            this.txtbName = new System.Windows.Forms.TextBox();
            this.cmbCountry = new System.Windows.Forms.ComboBox();
            this.txtbMail = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLater
            // 
            this.btnLater.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(120)))), ((int)(((byte)(189)))));
            this.btnLater.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnLater.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLater.FlatAppearance.BorderSize = 0;
            this.btnLater.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLater.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLater.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnLater.Location = new System.Drawing.Point(265, 252);
            this.btnLater.Margin = new System.Windows.Forms.Padding(4);
            this.btnLater.Name = "btnLater";
            this.btnLater.Size = new System.Drawing.Size(124, 33);
            this.btnLater.TabIndex = 44;
            this.btnLater.Text = "Activate Later";
            this.btnLater.UseVisualStyleBackColor = false;
            this.btnLater.Click += new System.EventHandler(this.btnLater_Click);
            // 
            // btnActNow
            // 
            this.btnActNow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(120)))), ((int)(((byte)(189)))));
            this.btnActNow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnActNow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnActNow.FlatAppearance.BorderSize = 0;
            this.btnActNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnActNow.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnActNow.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnActNow.Location = new System.Drawing.Point(28, 252);
            this.btnActNow.Margin = new System.Windows.Forms.Padding(4);
            this.btnActNow.Name = "btnActNow";
            this.btnActNow.Size = new System.Drawing.Size(124, 33);
            this.btnActNow.TabIndex = 39;
            this.btnActNow.Text = "Activate Now";
            this.btnActNow.UseVisualStyleBackColor = false;
            this.btnActNow.Click += new System.EventHandler(this.btnActNow_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnBuyNow);
            this.panel1.Controls.Add(this.btnLater);
            this.panel1.Controls.Add(this.btnActNow);
            this.panel1.Controls.Add(this.txtbSerial);
            this.panel1.Controls.Add(this.txtbName);
            this.panel1.Controls.Add(this.cmbCountry);
            this.panel1.Controls.Add(this.txtbMail);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.Label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(416, 295);
            this.panel1.TabIndex = 45;
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(120)))), ((int)(((byte)(189)))));
            this.btnBuyNow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBuyNow.FlatAppearance.BorderSize = 0;
            this.btnBuyNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyNow.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBuyNow.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyNow.Location = new System.Drawing.Point(159, 252);
            this.btnBuyNow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.Size = new System.Drawing.Size(101, 33);
            this.btnBuyNow.TabIndex = 90;
            this.btnBuyNow.Text = "Buy Now";
            this.btnBuyNow.UseVisualStyleBackColor = false;
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // txtbSerial
            // 
            this.txtbSerial.BackColor = System.Drawing.SystemColors.Window;
            this.txtbSerial.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtbSerial.ForeColor = System.Drawing.Color.Black;
            this.txtbSerial.Location = new System.Drawing.Point(28, 212);
            this.txtbSerial.Name = "txtbSerial";
            this.txtbSerial.Size = new System.Drawing.Size(361, 27);
            this.txtbSerial.TabIndex = 89;
            this.txtbSerial.Text = "Activation Key";
            this.txtbSerial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtbSerial.Click += new System.EventHandler(this.txtbSerial_Click);
            this.txtbSerial.Leave += new System.EventHandler(this.txtbSerial_Leave);
            // 
            // txtbName
            // 
            this.txtbName.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtbName.ForeColor = System.Drawing.Color.Black;
            this.txtbName.Location = new System.Drawing.Point(28, 102);
            this.txtbName.Name = "txtbName";
            this.txtbName.Size = new System.Drawing.Size(361, 27);
            this.txtbName.TabIndex = 86;
            this.txtbName.Text = "Customer Name";
            this.txtbName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtbName.Click += new System.EventHandler(this.txtbName_Click);
            this.txtbName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtbName_KeyPress);
            this.txtbName.Leave += new System.EventHandler(this.txtbName_Leave);
            // 
            // cmbCountry
            // 
            this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCountry.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbCountry.FormattingEnabled = true;
            this.cmbCountry.Items.AddRange(new object[] {
            "                 ---- COUNTRIES----",
            "African",
            "Argentina",
            "Australia",
            "Bahamas",
            "Brazil",
            "Canada",
            "China",
            "Columbia",
            "Denmark",
            "East Caribbean",
            "Egypt",
            "Hong Kong",
            "Hungary",
            "India",
            "Indonesia",
            "Japan",
            "Liberia",
            "Malaysia",
            "Mexico",
            "Nepal",
            "New Zealand",
            "Peru",
            "Romania",
            "Singapore",
            "South Africa",
            "Sri Lanka ",
            "Switzerland",
            "Thailand",
            "United Kingdom",
            "United States",
            "Others"});
            this.cmbCountry.Location = new System.Drawing.Point(28, 176);
            this.cmbCountry.Name = "cmbCountry";
            this.cmbCountry.Size = new System.Drawing.Size(361, 27);
            this.cmbCountry.TabIndex = 88;
            // 
            // txtbMail
            // 
            this.txtbMail.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtbMail.ForeColor = System.Drawing.Color.Black;
            this.txtbMail.Location = new System.Drawing.Point(28, 139);
            this.txtbMail.Name = "txtbMail";
            this.txtbMail.Size = new System.Drawing.Size(361, 27);
            this.txtbMail.TabIndex = 87;
            this.txtbMail.Text = "Email Id";
            this.txtbMail.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtbMail.Click += new System.EventHandler(this.txtbMail_Click);
            this.txtbMail.Leave += new System.EventHandler(this.txtbMail_Leave);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(81)))), ((int)(((byte)(114)))));
            this.panel2.Location = new System.Drawing.Point(-1, 89);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(417, 1);
            this.panel2.TabIndex = 85;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(3, 2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(33, 27);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 84;
            this.pictureBox2.TabStop = false;
            // 
            // Label3
            // 
            this.Label3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.Label3.Location = new System.Drawing.Point(3, 37);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(410, 44);
            this.Label3.TabIndex = 83;
            this.Label3.Text = "Register to enjoy the full facility of Zentedor EML Converter, or else carry on wi" +
    "th the trial mode.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Times New Roman", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.label4.Location = new System.Drawing.Point(42, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 24);
            this.label4.TabIndex = 82;
            this.label4.Text = "Register ";
            // 
            // FormActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 296);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActivate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Product Activation";
            this.Load += new System.EventHandler(this.FormActivate_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
