using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrariRen.Licensing;
using Microsoft.Win32;

namespace BrariRen.Tests
{
    /// <summary>
    /// While alive, answers every trial dialog as a user would, with its OK button, and records
    /// what each one said.
    /// </summary>
    internal sealed class TrialDialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public readonly List<bool> Expired = new List<bool>();
        private readonly Timer timer = new Timer();

        public TrialDialogs()
        {
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    TrialDialog dialog = form as TrialDialog;
                    if (dialog != null && dialog.Visible)
                    {
                        Messages.Add(dialog.Message);
                        Expired.Add(dialog.TrialExpired);
                        Ui.Click(dialog, "btnOK");
                        return;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>
        /// Sets the recorded first use of the product with this code (null: none yet) and gives
        /// the earlier record back on Dispose.
        /// </summary>
        public static IDisposable FirstUse(long code, DateTime? firstUse)
        {
            return new FirstUseRecord(code, firstUse);
        }

        private sealed class FirstUseRecord : IDisposable
        {
            private const string Key = @"Software\BrariRen\Licensing";
            private readonly string name;
            private readonly object earlier;

            public FirstUseRecord(long code, DateTime? firstUse)
            {
                name = code.ToString();
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
                {
                    earlier = key.GetValue(name);
                    Set(key, firstUse.HasValue ? firstUse.Value.Ticks.ToString() : null);
                }
            }

            private void Set(RegistryKey key, object value)
            {
                if (value == null)
                    key.DeleteValue(name, false);
                else
                    key.SetValue(name, value);
                // Mono writes the registry to disk lazily; another application domain reads disk.
                key.Flush();
            }

            public void Dispose()
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
                    Set(key, earlier);
            }
        }
    }
}
