/*
 * NUnit tests that drive the App form through a real WinForms message loop and check either its
 * controls or the contents of the temporary directory. The fixture setup refuses to run when that
 * directory resolves to /tmp, because the delete tests empty whatever Path.GetTempPath returns.
 * Creer seeds files there, and Supprimer shows a fresh App, sets the Confirm box, clicks SupTemp
 * and closes the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace TempSUp.Tests
{
    [TestFixture]
    public class AppTests
    {
        [TestFixtureSetUp]
        public void VerifierDossierTemporaire()
        {
            // Le programme vide le dossier temporaire : jamais le /tmp du système
            if (Path.GetFullPath(Path.GetTempPath()).TrimEnd('/') == "/tmp")
            {
                Assert.Fail("TMPDIR doit désigner un dossier de travail, pas /tmp.");
            }
        }

        // Montre la fenêtre, clique sur Supprimer et ferme la boîte de message qu'il ouvre
        private static void Supprimer(App app, bool coche)
        {
            // The timer ticks on the UI thread while the click's modal loop runs, so it can close
            // a form that would otherwise keep PerformClick from returning.
            Timer minuteur = new Timer();
            minuteur.Interval = 100;
            minuteur.Tick += delegate
            {
                foreach (Form fenetre in Application.OpenForms)
                {
                    if (fenetre != app)
                    {
                        // Closing changes Application.OpenForms, so the loop breaks instead of
                        // going on over a changed collection; one form is closed per tick.
                        fenetre.Close();
                        break;
                    }
                }
            };
            // The clicks happen in Shown so the form has a handle and Application.Run is pumping
            // messages.
            app.Shown += delegate
            {
                ((CheckBox)app.Controls["Confirm"]).Checked = coche;
                minuteur.Start();
                ((Button)app.Controls["SupTemp"]).PerformClick();
                minuteur.Stop();
                // Closing the form ends Application.Run and returns control to the test.
                app.Close();
            };
            Application.Run(app);
        }

        private static string Creer(string chemin)
        {
            // The path is taken relative to the temp directory, so "sous/c.txt" first creates the
            // subfolder sous.
            string complet = Path.Combine(Path.GetTempPath(), chemin);
            Directory.CreateDirectory(Path.GetDirectoryName(complet));
            File.WriteAllText(complet, "x");
            return complet;
        }

        [Test]
        public void QuitterTermineLeProgramme()
        {
            App app = new App();
            // Only the fallback timer sets this to false.
            bool quitte = true;
            // Filet de sécurité : ferme la fenêtre si Quitter ne l'a pas fait
            Timer secours = new Timer();
            secours.Interval = 5000;
            secours.Tick += delegate
            {
                quitte = false;
                app.Close();
            };
            app.Shown += delegate
            {
                secours.Start();
                ((Button)app.Controls["FermerApp"]).PerformClick();
            };
            Application.Run(app);
            // Stopped so the fallback cannot fire after the test has finished.
            secours.Stop();
            Assert.IsTrue(quitte);
        }

        [Test]
        public void LaCaseActiveSupprimer()
        {
            App app = new App();
            CheckBox confirm = (CheckBox)app.Controls["Confirm"];
            confirm.Checked = true;
            // The form is never shown here, because SupTemp.Enabled follows Confirm.Checked
            // directly.
            Assert.IsTrue(app.Controls["SupTemp"].Enabled);
            confirm.Checked = false;
            Assert.IsFalse(app.Controls["SupTemp"].Enabled);
        }

        [Test]
        public void SupprimerVideLeDossierTemporaire()
        {
            Creer("a.txt");
            Creer("b.txt");
            Creer(Path.Combine("sous", "c.txt"));
            Supprimer(new App(), true);
            // The subfolder sous counts as an entry, so directories must be removed too.
            Assert.IsEmpty(Directory.GetFileSystemEntries(Path.GetTempPath()));
        }

        [Test]
        public void SupprimerSansLaCaseNeSupprimeRien()
        {
            string fichier = Creer("garde.txt");
            Supprimer(new App(), false);
            Assert.IsTrue(File.Exists(fichier));
            File.Delete(fichier);
        }

        [Test]
        public void SupprimerSignaleCeQuIlNePeutSupprimer()
        {
            // Un fichier immuable résiste même à root
            string verrouille = Creer("verrou.txt");
            string autre = Creer("autre.txt");
            // The +i attribute makes the file undeletable until the finally block clears it.
            Process.Start("chattr", "+i " + verrouille).WaitForExit();
            StringWriter console = new StringWriter();
            TextWriter ancienne = Console.Out;
            // Console output is captured to check what the program reports.
            Console.SetOut(console);
            try
            {
                Supprimer(new App(), true);
            }
            finally
            {
                Console.SetOut(ancienne);
                Process.Start("chattr", "-i " + verrouille).WaitForExit();
            }
            Assert.IsTrue(File.Exists(verrouille));
            Assert.IsFalse(File.Exists(autre));
            // The report must name the file that was kept.
            StringAssert.Contains("fichier verrou.txt", console.ToString());
            File.Delete(verrouille);
        }
    }
}
