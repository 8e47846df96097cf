/*
 * Remoting endpoint running in the desktop process. It reports the process's Windows identity,
 * checks for a visible main window, and passes BinaryFormatter-serialised alert prompts to
 * AlertFacade, then returns the updated response bytes to the caller.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using MinoNix.Serialisation;
using MinoNix.Utilities;
using MinoNix.Hip.Workstation.GUI;
using MinoNix.Hip.Workstation.Framework;
using System.Windows.Forms;
using System.Security.Principal;
using MinoNix.Hip.Globals;
using MinoNix.Hip.Desktop.ServerInterface;

public class DesktopInteractiveObject : MarshalByRefObject,DesktopInteractiveInterface
{
	public DesktopInteractiveObject()
			{
			}

	[SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.Infrastructure)]
	public override Object InitializeLifetimeService()
	{
		// A null lease means remoting never expires this object, so remote callers keep a usable
		// proxy for the life of the process.
		return null;
	}

	public string WhoAmI() {
		return WindowsIdentity.GetCurrent().Name.ToString();
	}

	public void SendMessageToGui(byte[] message) 
	{
		Process p = Process.GetCurrentProcess();
		if (p!=null)
		{
			Control c = Control.FromHandle(p.MainWindowHandle);
			if (c != null && c.Visible) 
			{
				string strMessage = ConvertUtils.BytesToString(message);
			}
		}
	}

	public bool PromptUser(byte[] context,ref byte[] response, string reason)
	{
		bool showReturn=false;
		ExecutionContext executionContext = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<ExecutionContext>(context);
		DotNetUsermodeResponse userModeResponse = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<DotNetUsermodeResponse>(response);
		try
		{
		  
			showReturn =AlertFacade.Instance.Show(executionContext, ref userModeResponse);
		}
		catch (Exception){}
		
		// Runs even when Show throws, so the caller always gets a response blob back; in that case
		// it holds the deserialised input unchanged and the method returns false.
		response = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter<DotNetUsermodeResponse>(userModeResponse);
		return showReturn;
	}
}
