/*
 * Shows a project's output folder, build type, debug flag, resource file list and key settings in
 * a dialog, then writes the edited values back when OK is pressed. The constructor takes the child
 * window, keeps both it and its project in fields, and fills the controls. The browse, add and
 * remove buttons only change controls, and the radio handlers switch which key inputs are enabled.
 * The OK handler copies every control into the project, assigns the project to the child window's
 * Project and closes. Cancel just closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Edits the project of a child window in place; changes reach that window only when OK is pressed,
/// Cancel leaves the project untouched.
/// </summary>
public class frmProp : System.Windows.Forms.Form
{
    private RadioButton radioButton2;
    private RadioButton radioButton3;
    private RadioButton radioButton1;
    private FolderBrowserDialog fbD;
    private Button button3;
    private Button button2;
    private Button button1;
    private ComboBox comboBox1;
    private OpenFileDialog oD;
    private Button button5;
    private Button button4;
    private GroupBox groupBox1;
    private TextBox textBox1;
    private Label label3;
    private TextBox txtKey;
    private ListBox listBox1;
    private Label label2;
    private Label label1;
    private OpenFileDialog resD;
    private CheckBox checkBox1;
    private Button btnKeySource;
    private TextBox txtKeySource;
    /// <summary>
    /// Read by the constructor and written only by the OK handler. It is the same reference taken
    /// from the child window, and it is assigned back to that window on OK.
    /// </summary>
    private ILProject proj;
    /// <summary>
    /// The window whose Project property is both the source of the values shown and the target of
    /// the OK handler.
    /// </summary>
    private ILIDE.childo childo;

    /// <summary>
    /// The designer starts with the None radio checked and all three key controls disabled, which
    /// already matches a project with no key. AcceptButton and CancelButton make Enter act as OK
    /// and Escape act as Cancel.
    /// </summary>
    private void InitializeComponent() {
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmProp));
        this.txtKeySource = new TextBox();
        this.btnKeySource = new Button();
        this.checkBox1 = new CheckBox();
        this.resD = new OpenFileDialog();
        this.label1 = new Label();
        this.label2 = new Label();
        this.listBox1 = new ListBox();
        this.txtKey = new TextBox();
        this.label3 = new Label();
        this.textBox1 = new TextBox();
        this.groupBox1 = new GroupBox();
        this.button4 = new Button();
        this.button5 = new Button();
        this.oD = new OpenFileDialog();
        this.comboBox1 = new ComboBox();
        this.button1 = new Button();
        this.button2 = new Button();
        this.button3 = new Button();
        this.fbD = new FolderBrowserDialog();
        this.radioButton1 = new RadioButton();
        this.radioButton3 = new RadioButton();
        this.radioButton2 = new RadioButton();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();

        this.txtKeySource.Enabled = false;
        this.txtKeySource.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.txtKeySource.Location = new Point(108, 64);
        this.txtKeySource.Name = "txtKeySource";
        this.txtKeySource.ReadOnly = true;
        this.txtKeySource.Size = new Size(172, 21);
        this.txtKeySource.TabIndex = 4;
        this.txtKeySource.Text = "";

        this.btnKeySource.Enabled = false;
        this.btnKeySource.FlatStyle = FlatStyle.Flat;
        this.btnKeySource.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.btnKeySource.Location = new Point(280, 64);
        this.btnKeySource.Name = "btnKeySource";
        this.btnKeySource.Size = new Size(24, 20);
        this.btnKeySource.TabIndex = 5;
        this.btnKeySource.Text = "...";
        this.btnKeySource.Click += new EventHandler(this.btnKeySource_Click);
        this.checkBox1.FlatStyle = FlatStyle.System;
        this.checkBox1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.checkBox1.Location = new Point(220, 56);
        this.checkBox1.Name = "checkBox1";
        this.checkBox1.Size = new Size(88, 16);
        this.checkBox1.TabIndex = 5;
        this.checkBox1.Text = "Debug";
        this.resD.Filter = "Unmanaged Resources (*.res)|*.res|All Files (*.*)|*.*";
        this.label1.FlatStyle = FlatStyle.System;
        this.label1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.label1.Location = new Point(4, 8);
        this.label1.Name = "label1";
        this.label1.Size = new Size(312, 16);
        this.label1.TabIndex = 0;
        this.label1.Text = "Output Path:";
        this.label2.FlatStyle = FlatStyle.System;
        this.label2.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.label2.Location = new Point(4, 56);
        this.label2.Name = "label2";
        this.label2.Size = new Size(88, 16);
        this.label2.TabIndex = 3;
        this.label2.Text = "Project Type:";
        this.listBox1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.listBox1.Location = new Point(8, 228);
        this.listBox1.Name = "listBox1";
        this.listBox1.Size = new Size(308, 56);
        this.listBox1.TabIndex = 8;
        this.txtKey.Enabled = false;
        this.txtKey.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.txtKey.Location = new Point(108, 40);
        this.txtKey.Name = "txtKey";
        this.txtKey.Size = new Size(196, 21);
        this.txtKey.TabIndex = 2;
        this.txtKey.Text = "";
        this.label3.FlatStyle = FlatStyle.System;
        this.label3.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.label3.Location = new Point(8, 184);
        this.label3.Name = "label3";
        this.label3.Size = new Size(224, 16);
        this.label3.TabIndex = 7;
        this.label3.Text = "Unmanaged Resources";
        this.textBox1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.textBox1.Location = new Point(4, 24);
        this.textBox1.Name = "textBox1";
        this.textBox1.ReadOnly = true;
        this.textBox1.Size = new Size(284, 21);
        this.textBox1.TabIndex = 1;
        this.textBox1.Text = "";
        this.groupBox1.Controls.Add(this.btnKeySource);
        this.groupBox1.Controls.Add(this.txtKeySource);
        this.groupBox1.Controls.Add(this.radioButton3);
        this.groupBox1.Controls.Add(this.txtKey);
        this.groupBox1.Controls.Add(this.radioButton2);
        this.groupBox1.Controls.Add(this.radioButton1);
        this.groupBox1.FlatStyle = FlatStyle.System;
        this.groupBox1.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.groupBox1.Location = new Point(4, 84);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new Size(312, 92);
        this.groupBox1.TabIndex = 6;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Key";
        this.button4.DialogResult = DialogResult.Cancel;
        this.button4.FlatStyle = FlatStyle.Flat;
        this.button4.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button4.Location = new Point(164, 292);
        this.button4.Name = "button4";
        this.button4.Size = new Size(152, 24);
        this.button4.TabIndex = 12;
        this.button4.Text = "&Cancel";
        this.button4.Click += new EventHandler(this.button4_Click);
        this.button5.FlatStyle = FlatStyle.Flat;
        this.button5.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button5.Location = new Point(8, 292);
        this.button5.Name = "button5";
        this.button5.Size = new Size(152, 24);
        this.button5.TabIndex = 11;
        this.button5.Text = "&OK";
        this.button5.Click += new EventHandler(this.button5_Click);
        this.oD.Filter = "Archivos de Clave de Ensamblado (*.snk)|*.snk|Todos los Archivos (*.*)|*.*";
        this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBox1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.comboBox1.Items.AddRange(new object[]
        {
            "Dll",
            "Exe"
        });
        this.comboBox1.Location = new Point(92, 52);
        this.comboBox1.Name = "comboBox1";
        this.comboBox1.Size = new Size(116, 21);
        this.comboBox1.TabIndex = 4;
        this.button1.FlatStyle = FlatStyle.Flat;
        this.button1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button1.Location = new Point(288, 24);
        this.button1.Name = "button1";
        this.button1.Size = new Size(24, 20);
        this.button1.TabIndex = 2;
        this.button1.Text = "...";
        this.button1.Click += new EventHandler(this.button1_Click);
        this.button2.FlatStyle = FlatStyle.Flat;
        this.button2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button2.Location = new Point(8, 204);
        this.button2.Name = "button2";
        this.button2.Size = new Size(152, 24);
        this.button2.TabIndex = 9;
        this.button2.Text = "&Add...";
        this.button2.Click += new EventHandler(this.button2_Click);
        this.button3.FlatStyle = FlatStyle.Flat;
        this.button3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.button3.Location = new Point(164, 204);
        this.button3.Name = "button3";
        this.button3.Size = new Size(152, 24);
        this.button3.TabIndex = 10;
        this.button3.Text = "&Remove";
        this.button3.Click += new EventHandler(this.button3_Click);
        this.fbD.Description = "Carpeta de Salida";
        this.radioButton1.Checked = true;
        this.radioButton1.FlatStyle = FlatStyle.Flat;
        this.radioButton1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.radioButton1.Location = new Point(8, 20);
        this.radioButton1.Name = "radioButton1";
        this.radioButton1.Size = new Size(104, 16);
        this.radioButton1.TabIndex = 0;
        this.radioButton1.TabStop = true;
        this.radioButton1.Text = "None";
        this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
        this.radioButton3.FlatStyle = FlatStyle.Flat;
        this.radioButton3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.radioButton3.Location = new Point(8, 68);
        this.radioButton3.Name = "radioButton3";
        this.radioButton3.Size = new Size(100, 16);
        this.radioButton3.TabIndex = 3;
        this.radioButton3.Text = "File";
        this.radioButton3.CheckedChanged += new EventHandler(this.radioButton3_CheckedChanged);
        this.radioButton2.FlatStyle = FlatStyle.Flat;
        this.radioButton2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.radioButton2.Location = new Point(8, 44);
        this.radioButton2.Name = "radioButton2";
        this.radioButton2.Size = new Size(96, 16);
        this.radioButton2.TabIndex = 1;
        this.radioButton2.Text = "Direct Key:";
        this.radioButton2.CheckedChanged += new EventHandler(this.radioButton2_CheckedChanged);
        this.AcceptButton = this.button5;
        this.AutoScaleBaseSize = new Size(5, 13);
        this.CancelButton = this.button4;
        this.ClientSize = new Size(322, 320);
        this.Controls.Add(this.button4);
        this.Controls.Add(this.button5);
        this.Controls.Add(this.button3);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.listBox1);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.checkBox1);
        this.Controls.Add(this.comboBox1);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.button1);
        this.Controls.Add(this.textBox1);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmProp";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Project Properties";
        this.groupBox1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    /// <summary>
    /// KeyType decides which radio button is checked, and Key goes to the direct-key box or the
    /// file box accordingly; with KeyType None, Key is not shown.
    /// </summary>
    public frmProp(ILIDE.childo frm)
    {
        // Has to come first, since every following line writes into controls this call creates.
        this.InitializeComponent();
        this.proj = frm.Project;
        this.childo = frm;
        this.textBox1.Text = this.proj.Output;
        if (this.proj.ProjectType == ProjectTypes.Dll)
        {
            // The drop-down only holds "Dll" and "Exe", so every project type other than Dll shows
            // as Exe.
            this.comboBox1.Text = "Dll";
        }
        else
        {
            this.comboBox1.Text = "Exe";
        }
        this.checkBox1.Checked = this.proj.Debug;
        this.listBox1.Items.Clear();
        foreach (String res in this.proj.Resources)
        {
            this.listBox1.Items.Add(res);
        }
        // Checking radioButton2 or radioButton3 raises CheckedChanged, which enables that option's
        // inputs. A KeyType matching none of these branches leaves the designer's None selection
        // in place.
        if (this.proj.KeyType == KeyTypes.None)
        {
            this.radioButton1.Checked = true;
        }
        else if (this.proj.KeyType == KeyTypes.String)
        {
            this.radioButton2.Checked = true;
            this.txtKey.Text = this.proj.Key;
        }
        else if (this.proj.KeyType == KeyTypes.File)
        {
            this.radioButton3.Checked = true;
            this.txtKeySource.Text = this.proj.Key;
        }
    }

    /// <summary>
    /// If the current text cannot be used as the starting folder, the error is ignored and the
    /// browser opens at its default.
    /// </summary>
    private void button1_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.fbD.SelectedPath = this.textBox1.Text;
        }
        catch
        {
        }
        if (this.fbD.ShowDialog() == DialogResult.OK)
        {
            this.textBox1.Text = this.fbD.SelectedPath;
        }
    }

    /// <summary>
    /// Each CheckedChanged handler fires for both the button being checked and the one being
    /// cleared; the last to run must be the newly checked one for the enabled states to be right.
    /// </summary>
    private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
    {
        this.txtKey.Enabled = false;
        this.txtKeySource.Enabled = false;
        this.btnKeySource.Enabled = false;
    }

    private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
    {
        this.txtKey.Enabled = true;
        this.txtKeySource.Enabled = false;
        this.btnKeySource.Enabled = false;
    }

    private void radioButton3_CheckedChanged(object sender, System.EventArgs e)
    {
        this.txtKey.Enabled = false;
        this.txtKeySource.Enabled = true;
        this.btnKeySource.Enabled = true;
    }

    private void btnKeySource_Click(object sender, System.EventArgs e)
    {
        try
        {
            // Presets the key file so the dialog opens on it. With no key file set, the text is
            // empty.
            this.oD.FileName = this.txtKeySource.Text;
        }
        catch
        {
        }
        if (this.oD.ShowDialog() == DialogResult.OK)
        {
            this.txtKeySource.Text = this.oD.FileName;
        }
    }

    private void button2_Click(object sender, System.EventArgs e)
    {
        // Items.Add does not check for duplicates, so picking the same .res file twice lists it
        // twice and saves it twice.
        if (this.resD.ShowDialog() == DialogResult.OK)
        {
            this.listBox1.Items.Add(this.resD.FileName);
        }
    }

    /// <summary>
    /// With nothing selected, Remove is handed null; any exception is ignored so the button does
    /// nothing.
    /// </summary>
    private void button3_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.listBox1.Items.Remove(this.listBox1.SelectedItem);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Radio buttons in one group box are mutually exclusive, so at most one of the three key
    /// branches runs; if none is checked, KeyType and Key keep their previous values.
    /// </summary>
    private void button5_Click(object sender, System.EventArgs e)
    {
        this.proj.Output = this.textBox1.Text;
        this.proj.Debug = this.checkBox1.Checked;
        // The combo is a drop-down list, so its text is "Dll", "Exe" or empty. Anything but "Dll"
        // saves as Exe.
        if (this.comboBox1.Text == "Dll")
        {
            this.proj.ProjectType = ProjectTypes.Dll;
        }
        else
        {
            this.proj.ProjectType = ProjectTypes.Exe;
        }
        // Choosing None changes only KeyType, so the previous Key string stays in the project.
        if (this.radioButton1.Checked == true)
        {
            this.proj.KeyType = KeyTypes.None;
        }
        if (this.radioButton2.Checked == true)
        {
            this.proj.KeyType = KeyTypes.String;
            // Saved as typed, even when empty.
            this.proj.Key = this.txtKey.Text;
        }
        if (this.radioButton3.Checked == true)
        {
            this.proj.KeyType = KeyTypes.File;
            this.proj.Key = this.txtKeySource.Text;
        }
        // The list box is copied into a fresh array, so an empty list saves an empty array rather
        // than null, and entries keep their on-screen order.
        string[] rr = new String[this.listBox1.Items.Count];
        int counter;
        for (counter=0; counter < this.listBox1.Items.Count; counter++)
        {
            rr[counter] = this.listBox1.Items[counter].ToString();
        }
        this.proj.Resources = rr;
        // The edited project is handed back to the child window before closing.
        this.childo.Project = this.proj;
        this.Close();
    }

    /// <summary>
    /// Close also ends the form when it is shown without ShowDialog, where the button's Cancel
    /// DialogResult would not close it.
    /// </summary>
    private void button4_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

}
