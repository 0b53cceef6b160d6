namespace SOLROTIA_Export_for_PowerPoint
{
    partial class FolioExport
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.folioname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pubname = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.folionumber = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.author = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.deviceValue = new System.Windows.Forms.ComboBox();
            this.wideValue = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.narrowValue = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.bind = new System.Windows.Forms.CheckBox();
            this.active = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.folioname);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.pubname);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.folionumber);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.author);
            this.groupBox1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(17, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(370, 161);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0004");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0005");
            // 
            // folioname
            // 
            this.folioname.Location = new System.Drawing.Point(155, 26);
            this.folioname.Name = "folioname";
            this.folioname.Size = new System.Drawing.Size(202, 23);
            this.folioname.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(6, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0006");
            // 
            // pubname
            // 
            this.pubname.Location = new System.Drawing.Point(155, 60);
            this.pubname.Name = "pubname";
            this.pubname.Size = new System.Drawing.Size(202, 23);
            this.pubname.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(6, 97);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0007");
            // 
            // folionumber
            // 
            this.folionumber.Location = new System.Drawing.Point(155, 94);
            this.folionumber.Name = "folionumber";
            this.folionumber.Size = new System.Drawing.Size(202, 23);
            this.folionumber.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(6, 129);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 15);
            this.label4.TabIndex = 7;
            this.label4.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0008");
            // 
            // author
            // 
            this.author.Location = new System.Drawing.Point(155, 126);
            this.author.Name = "author";
            this.author.Size = new System.Drawing.Size(202, 23);
            this.author.TabIndex = 8;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.deviceValue);
            this.groupBox2.Controls.Add(this.wideValue);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.narrowValue);
            this.groupBox2.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(17, 173);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(370, 67);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0009");
            // 
            // deviceValue
            // 
            this.deviceValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceValue.FormattingEnabled = true;
            this.deviceValue.Location = new System.Drawing.Point(9, 26);
            this.deviceValue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.deviceValue.Name = "deviceValue";
            this.deviceValue.Size = new System.Drawing.Size(168, 23);
            this.deviceValue.TabIndex = 10;
            // 
            // wideValue
            // 
            this.wideValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.wideValue.Location = new System.Drawing.Point(202, 26);
            this.wideValue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.wideValue.Name = "wideValue";
            this.wideValue.Size = new System.Drawing.Size(59, 23);
            this.wideValue.TabIndex = 11;
            this.wideValue.TabStop = false;
            this.wideValue.Enabled = false;
            this.wideValue.MaxLength = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(267, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 15);
            this.label5.TabIndex = 12;
            this.label5.Text = "X";
            // 
            // narrowValue
            // 
            this.narrowValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.narrowValue.Location = new System.Drawing.Point(288, 26);
            this.narrowValue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.narrowValue.Name = "narrowValue";
            this.narrowValue.Size = new System.Drawing.Size(61, 23);
            this.narrowValue.TabIndex = 13;
            this.narrowValue.TabStop = false;
            this.narrowValue.Enabled = false;
            this.narrowValue.MaxLength = 4;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.bind);
            this.groupBox3.Controls.Add(this.active);
            this.groupBox3.Location = new System.Drawing.Point(17, 245);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(370, 69);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0010");
            // 
            // bind
            // 
            this.bind.AutoSize = true;
            this.bind.Location = new System.Drawing.Point(9, 18);
            this.bind.Name = "bind";
            this.bind.Size = new System.Drawing.Size(173, 19);
            this.bind.TabIndex = 15;
            this.bind.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0011");
            this.bind.UseVisualStyleBackColor = true;
            // 
            // active
            // 
            this.active.AutoSize = true;
            this.active.Checked = true;
            this.active.CheckState = System.Windows.Forms.CheckState.Checked;
            this.active.Location = new System.Drawing.Point(9, 43);
            this.active.Name = "active";
            this.active.Size = new System.Drawing.Size(188, 19);
            this.active.TabIndex = 16;
            this.active.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0012");
            this.active.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.Location = new System.Drawing.Point(62, 325);
            this.okButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(87, 29);
            this.okButton.TabIndex = 17;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(258, 325);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(87, 29);
            this.cancelButton.TabIndex = 18;
            this.cancelButton.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0013");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // FolioExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 360);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolioExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("S0014");
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox folioname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox pubname;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox folionumber;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox author;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox deviceValue;
        private System.Windows.Forms.TextBox wideValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox narrowValue;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox bind;
        private System.Windows.Forms.CheckBox active;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
