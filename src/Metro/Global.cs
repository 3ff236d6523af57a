/*
 * Constants shared by activities' attributes, so each one handles the same configuration changes
 * and soft-keyboard mode.
 */
using Android.Content.PM;
using Android.Views;

namespace Metro
{
    /// <summary>
    /// Valores comuns dos atributos [Activity].
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Activities declaring these handle rotation, resizing and keyboard toggling themselves
        /// instead of being restarted by Android.
        /// </summary>
        public const ConfigChanges AndroidConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden;
        public const SoftInput AndroidWindowSoftInputMode = SoftInput.AdjustPan;
    }
}
