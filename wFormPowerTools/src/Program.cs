using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.SmartDevice.Connectivity;


namespace wFormPowerTools  
{
  public static class Program
  {
    /// <summary>
    /// Main program body
    /// </summary>
    [STAThread]
    static void Main()
    {
      //------------------------------
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
      wfProgram.CreateEnv();
      //------------------------------
      formConnection _cForm = new formConnection(wfProgram.manager);
      Application.Run(_cForm);
      //------------------------------
      if (_cForm._currentDevice != null)
      {
        mainForm _cMainForm = new mainForm(_cForm._currentDevice);
        Application.Run(_cMainForm);
      }
      //------------------------------
    }

    public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      #if !DEBUG
      //------------------------------
      if (e.IsTerminating)
        return;
      //------------------------------
      Exception _cEx = (Exception)e.ExceptionObject;
      //------------------------------
      if (_cEx.GetType() == typeof(DeviceNotConnectedException))
      {
        deviceNotConnected _deviceError = new deviceNotConnected();
        _deviceError.ShowDialog();
        Application.Exit();
        return;
      }
      //------------------------------
      errorForm _cError = new errorForm();
      _cError.Init(_cEx);
      _cError.ShowDialog();
      //------------------------------
      #endif
    }

    public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      //------------------------------
      Exception _cEx = e.Exception;
      //------------------------------
      #if !DEBUG
      if (_cEx.GetType() == typeof(DeviceNotConnectedException))
      {
        deviceNotConnected _deviceError = new deviceNotConnected();
        _deviceError.ShowDialog();
        Application.Exit();
        return;
      }
      //------------------------------
      errorForm _cError = new errorForm();
      _cError.Init(_cEx);
      _cError.ShowDialog();
      //------------------------------
      #endif
    }

  }


}
