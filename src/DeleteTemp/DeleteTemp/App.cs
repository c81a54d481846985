/*
 * Empties the current user's temporary folder from a small fixed-size Windows Forms window. The
 * checkbox gates the delete button: its change handler copies its state onto the button's Enabled
 * flag, and the click handler checks it again before deleting anything. Top-level files are
 * deleted first, then each subfolder with its contents. Each caught failure is written to the
 * console and skipped.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TempSUp
{
    public class App : Form
    {
        private Button SupTemp, FermerApp;
        private CheckBox Confirm;
        private System.ComponentModel.IContainer components = null;

        public App()
        {
            InitializeComponent();

            // Fenêtre de taille fixe, sans agrandissement
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
        }

        private void SupTemp_Click(object sender, EventArgs e)
        {
            // The button starts enabled because InitializeComponent never disables it, so this
            // check is what blocks deletion until the box is ticked.
            if (Confirm.Checked)
            {
                string cheminDossierTemporaire = Path.GetTempPath();
                DirectoryInfo information = new DirectoryInfo(cheminDossierTemporaire);

                if (information != null)
                {
                    // Only files directly in the folder are handled here; nested files go with
                    // their subfolder in the second loop.
                    foreach (FileInfo fichier in information.GetFiles())
                    {
                        try
                        {
                            fichier.Delete();
                        }
                        catch (IOException ex)
                        {
                            // Only these two exception types are caught; the file is left in place
                            // and the loop moves on.
                            Console.WriteLine("Une erreur s'est produite lors de la suppression du fichier " + fichier.Name + " : " + ex.Message);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            Console.WriteLine("Le fichier " + fichier.Name + " est verrouillé ou nécessite des privilèges d'administrateur pour être supprimé : " + ex.Message);
                        }
                    }

                    foreach (DirectoryInfo sousDossier in information.GetDirectories())
                    {
                        try
                        {
                            // Passing true deletes the subfolder with everything inside it; if one
                            // file inside fails, the call throws and the folder may be left partly
                            // emptied.
                            sousDossier.Delete(true);
                        }
                        catch (IOException ex)
                        {
                            Console.WriteLine("Une erreur s'est produite lors de la suppression du dossier " + sousDossier.Name + " : " + ex.Message);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            Console.WriteLine("Le dossier " + sousDossier.Name + " est verrouillé ou nécessite des privilèges d'administrateur pour être supprimé : " + ex.Message);
                        }
                    }

                    // This message appears after both loops, however many deletions failed.
                    MessageBox.Show("Le dossier " + cheminDossierTemporaire + " a été vidé.", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Impossible d'accéder au dossier temporaire.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void FermerApp_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void Confirm_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the delete button enabled only while the box is ticked.
            SupTemp.Enabled = Confirm.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(App));
            this.SupTemp = new System.Windows.Forms.Button();
            this.FermerApp = new System.Windows.Forms.Button();
            this.Confirm = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // SupTemp
            // 
            this.SupTemp.Location = new System.Drawing.Point(78, 60);
            this.SupTemp.Name = "SupTemp";
            this.SupTemp.Size = new System.Drawing.Size(75, 23);
            this.SupTemp.TabIndex = 0;
            this.SupTemp.Text = "Supprimer";
            this.SupTemp.UseVisualStyleBackColor = true;
            this.SupTemp.Click += new System.EventHandler(this.SupTemp_Click);
            // 
            // FermerApp
            // 
            this.FermerApp.Location = new System.Drawing.Point(172, 60);
            this.FermerApp.Name = "FermerApp";
            this.FermerApp.Size = new System.Drawing.Size(75, 23);
            this.FermerApp.TabIndex = 1;
            this.FermerApp.Text = "Quitter";
            this.FermerApp.UseVisualStyleBackColor = true;
            this.FermerApp.Click += new System.EventHandler(this.FermerApp_Click);
            // 
            // Confirm
            // 
            this.Confirm.AutoSize = true;
            this.Confirm.BackColor = System.Drawing.Color.Transparent;
            this.Confirm.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Confirm.Location = new System.Drawing.Point(24, 37);
            this.Confirm.Name = "Confirm";
            this.Confirm.Size = new System.Drawing.Size(299, 17);
            this.Confirm.TabIndex = 2;
            this.Confirm.Text = "Je prends en compte le fait que je suis le seul responsable";
            this.Confirm.UseVisualStyleBackColor = false;
            this.Confirm.CheckedChanged += new System.EventHandler(this.Confirm_CheckedChanged);
            // 
            // App
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(346, 120);
            this.Controls.Add(this.Confirm);
            this.Controls.Add(this.FermerApp);
            this.Controls.Add(this.SupTemp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "App";
            this.Text = "Peldeto - Delete Temp";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
