/*
 * Runs a two-step uninstall confirmation. The delete button stays disabled until both checkboxes
 * are ticked. Pressing it swaps the confirmation panel for a progress panel with a spinner and
 * runs Uninstaller.UninstallAsync, showing each progress string it reports. It then shows a
 * success or error message box and shuts the application down either way, while Continue only
 * closes the window.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PelroTia.Models;

namespace PelroTia
{
    public partial class UninstallConfirmWindow : Window
    {
        private readonly UninstallReason _reason;
        private Storyboard _spinnerStoryboard;

        public UninstallConfirmWindow(UninstallReason reason)
        {
            InitializeComponent();
            _reason = reason;
            deleteButton.IsEnabled = false;
            continueButton.IsEnabled = true;
            // Later calls use the null-conditional operator, so a null storyboard only skips the
            // spinner.
            _spinnerStoryboard = (Storyboard)Resources["SpinnerStoryboard"];
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The window cannot be dragged while the uninstall is in progress.
            if (progressPanel.Visibility == Visibility.Visible)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Checkbox_Changed(object sender, RoutedEventArgs e)
        {
            try
            {
                deleteButton.IsEnabled = CanDelete();
            }
            catch (Exception)
            {
            }
        }

        private bool CanDelete()
        {
            // Both boxes must be ticked; an indeterminate (null) state counts as unticked.
            if (iUnderstandCheckBox.IsChecked.GetValueOrDefault())
            {
                return permanentlyDeleteCheckBox.IsChecked.GetValueOrDefault();
            }
            return false;
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked again at click time, so nothing runs unless both boxes are still ticked.
                if (!CanDelete())
                {
                    return;
                }

                ShowProgress();
                // The Progress<string> is created on the UI thread, so its callbacks run there and
                // can set progressText directly.
                await Uninstaller.UninstallAsync(new Progress<string>(UpdateProgressText));
                await OnUninstallCompletedAsync();
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by OnUninstallCompletedAsync.
                await OnUninstallFailedAsync(ex.Message);
            }
        }

        private void ShowProgress()
        {
            confirmationPanel.Visibility = Visibility.Collapsed;
            progressPanel.Visibility = Visibility.Visible;
            // Passing true makes the storyboard controllable, which the later Stop(this) calls
            // need.
            _spinnerStoryboard?.Begin(this, true);
        }

        private async Task OnUninstallCompletedAsync()
        {
            _spinnerStoryboard?.Stop(this);
            progressText.Text = "Uninstall complete.";
            // The one-second pause keeps the final status visible before the modal message box
            // appears.
            await Task.Delay(1000);
            MessageBox.Show("The application has been removed.", "Uninstall", MessageBoxButton.OK, MessageBoxImage.Information);
            Application.Current.Shutdown();
        }

        private async Task OnUninstallFailedAsync(string message)
        {
            _spinnerStoryboard?.Stop(this);
            progressText.Text = "Uninstall failed.";
            await Task.Delay(1000);
            MessageBox.Show(message, "Uninstall", MessageBoxButton.OK, MessageBoxImage.Error);
            Application.Current.Shutdown();
        }

        private void UpdateProgressText(string text)
        {
            progressText.Text = text;
        }
    }
}
