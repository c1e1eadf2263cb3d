namespace LiveEditor
{
    partial class Serial
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Serial));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbl_key = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.text5 = new System.Windows.Forms.TextBox();
            this.text4 = new System.Windows.Forms.TextBox();
            this.text3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.text2 = new System.Windows.Forms.TextBox();
            this.text1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.but_Register = new System.Windows.Forms.Button();
            this.but_Exit = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(25, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(469, 49);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(16, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(35, 31);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Times New Roman", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(62, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(377, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Thank You For Registering Novel Logger";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbl_key);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.text5);
            this.groupBox2.Controls.Add(this.text4);
            this.groupBox2.Controls.Add(this.text3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.text2);
            this.groupBox2.Controls.Add(this.text1);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Enabled = false;
            this.groupBox2.Location = new System.Drawing.Point(25, 67);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(469, 73);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // lbl_key
            // 
            this.lbl_key.AutoSize = true;
            this.lbl_key.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_key.Location = new System.Drawing.Point(110, 16);
            this.lbl_key.Name = "lbl_key";
            this.lbl_key.Size = new System.Drawing.Size(0, 13);
            this.lbl_key.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(384, 44);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(16, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "---";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(310, 44);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(16, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "---";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(236, 44);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(16, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "---";
            // 
            // text5
            // 
            this.text5.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.text5.Location = new System.Drawing.Point(402, 40);
            this.text5.MaxLength = 5;
            this.text5.Name = "text5";
            this.text5.Size = new System.Drawing.Size(52, 20);
            this.text5.TabIndex = 7;
            this.text5.Text = "NJF9";
            this.text5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text5_KeyPress);
            // 
            // text4
            // 
            this.text4.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.text4.Location = new System.Drawing.Point(329, 40);
            this.text4.MaxLength = 5;
            this.text4.Name = "text4";
            this.text4.Size = new System.Drawing.Size(52, 20);
            this.text4.TabIndex = 6;
            this.text4.Text = "QMBQH";
            this.text4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text4_KeyPress);
            // 
            // text3
            // 
            this.text3.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.text3.Location = new System.Drawing.Point(255, 40);
            this.text3.MaxLength = 5;
            this.text3.Name = "text3";
            this.text3.Size = new System.Drawing.Size(52, 20);
            this.text3.TabIndex = 5;
            this.text3.Text = "QMQNP";
            this.text3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text3_KeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(163, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(16, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "---";
            // 
            // text2
            // 
            this.text2.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.text2.Location = new System.Drawing.Point(183, 40);
            this.text2.MaxLength = 5;
            this.text2.Name = "text2";
            this.text2.Size = new System.Drawing.Size(52, 20);
            this.text2.TabIndex = 3;
            this.text2.Text = "KBBFQ";
            this.text2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text2_KeyPress);
            // 
            // text1
            // 
            this.text1.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.text1.Location = new System.Drawing.Point(110, 40);
            this.text1.MaxLength = 5;
            this.text1.Name = "text1";
            this.text1.Size = new System.Drawing.Size(52, 20);
            this.text1.TabIndex = 2;
            this.text1.Text = "JMPHD";
            this.text1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text1_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Serial Number:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Registration Key :";
            // 
            // but_Register
            // 
            this.but_Register.Location = new System.Drawing.Point(338, 153);
            this.but_Register.Name = "but_Register";
            this.but_Register.Size = new System.Drawing.Size(75, 23);
            this.but_Register.TabIndex = 2;
            this.but_Register.Text = "&Register";
            this.but_Register.UseVisualStyleBackColor = true;
            this.but_Register.Click += new System.EventHandler(this.but_Register_Click);
            // 
            // but_Exit
            // 
            this.but_Exit.Location = new System.Drawing.Point(419, 153);
            this.but_Exit.Name = "but_Exit";
            this.but_Exit.Size = new System.Drawing.Size(75, 23);
            this.but_Exit.TabIndex = 3;
            this.but_Exit.Text = "&Exit";
            this.but_Exit.UseVisualStyleBackColor = true;
            this.but_Exit.Click += new System.EventHandler(this.but_Exit_Click);
            // 
            // Serial
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 184);
            this.Controls.Add(this.but_Exit);
            this.Controls.Add(this.but_Register);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Serial";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Novel Video Logger";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Serial_FormClosing);
            this.Load += new System.EventHandler(this.Serial_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button but_Register;
        private System.Windows.Forms.TextBox text3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox text2;
        private System.Windows.Forms.TextBox text1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button but_Exit;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox text5;
        private System.Windows.Forms.TextBox text4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbl_key;
    }
}
