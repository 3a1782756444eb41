using System;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public class PersistentForm : Form
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        LoadFormSettings();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
        SaveFormSettings();
    }

    private void LoadFormSettings()
    {

        // Leemos los valores desde el archivo de configuración

        System.Collections.Specialized.NameValueCollection appSettings = ConfigurationManager.AppSettings;

        // Both coordinates must be present; a lone X or Y is ignored and the designer location
        // stays.
        if (appSettings["FormLocationX"] != null && appSettings["FormLocationY"] != null)
        {

            // A non-numeric saved value throws here and aborts the load.
            int formLocationX = int.Parse(appSettings["FormLocationX"]);
            int formLocationY = int.Parse(appSettings["FormLocationY"]);


            // Create a point with the desired location
            Point desiredLocation = new Point(formLocationX, formLocationY);

            // Comprobar si la posición deseada está dentro de los límites de la pantalla
            // Only the top-left corner is tested against the screens, so a window may still extend
            // off screen.
            bool isOnScreen = Screen.AllScreens.Any(screen => screen.WorkingArea.Contains(desiredLocation));

            // Si la posición deseada está dentro de la pantalla, establecer la ubicación
            // Si no, restablecer a (100, 100)
            this.Location = isOnScreen ? desiredLocation : new Point(100, 100);



        }

        // Size is restored independently of position, even when the location fell back to (100,
        // 100).
        if (appSettings["FormWidth"] != null && appSettings["FormHeight"] != null)
        {

            int formWidth = int.Parse(appSettings["FormWidth"]);
            int formHeight = int.Parse(appSettings["FormHeight"]);

            this.Size = new Size(formWidth, formHeight);
        }

    }

    private void SaveFormSettings()
    {

        Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        // Check if the key already exists, remove it if it does
        // Remove before Add, since Add on an existing key appends to its value instead of
        // replacing it.
        configuration.AppSettings.Settings.Remove("FormLocationX");
        configuration.AppSettings.Settings.Remove("FormLocationY");

        configuration.AppSettings.Settings.Remove("FormWidth");
        configuration.AppSettings.Settings.Remove("FormHeight");

        // Add the new key/value pair

        // A minimized or maximized window keeps its normal bounds in RestoreBounds.
        Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
        // The values are written with the current culture and read back with int.Parse.
        configuration.AppSettings.Settings.Add("FormLocationX", bounds.X.ToString());
        configuration.AppSettings.Settings.Add("FormLocationY", bounds.Y.ToString());

        configuration.AppSettings.Settings.Add("FormWidth", bounds.Width.ToString());
        configuration.AppSettings.Settings.Add("FormHeight", bounds.Height.ToString());

        try
        {
            // Save the configuration changes to the configuration file
            configuration.Save(ConfigurationSaveMode.Modified);
        }
        catch (Exception)
        {
            // A program folder the user can't write to keeps the last saved position and size.
            return;
        }

        // Refresh the AppSettings section to reflect the changes
        ConfigurationManager.RefreshSection("appSettings");

    }

}
