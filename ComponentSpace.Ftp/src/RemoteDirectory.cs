namespace ComponentSpace.Ftp
{

using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ComponentSpace.Ftp.Commands;

/// <summary>
/// Provides the FTP remote directory operations.
/// </summary>
public class RemoteDirectory
{
	/// <summary>
	/// Used as the class name in every trace entry and exit written by this class.
	/// </summary>
	private const string className = "RemoteDirectory";
	private FtpClient	ftpClient = null;

	/// <summary>
	/// Every operation sends over the owning client's command connection, so one instance must not
	/// run two operations at once on that connection.
	/// </summary>
	internal RemoteDirectory(FtpClient ftpClient)
	{
		this.ftpClient = ftpClient;
	}
 
  public event FtpOperationCompletedEventHandler ChangeCompleted;
	
  public event FtpOperationCompletedEventHandler ChangeToParentCompleted;
	
  public event FtpOperationCompletedEventHandler RemoveCompleted;
	
  public event FtpOperationCompletedEventHandler MakeCompleted;
 
  public event FtpOperationCompletedEventHandler GetCurrentCompleted;
 
  public event ListLineAvailableEventHandler ListLineAvailable;
	
  public event FtpOperationCompletedEventHandler ListCompleted;

	/// <summary>
	/// Change the remote directory.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
	public void Change(string pathName)
	{
		// Each blocking operation traces entry, sends one command, reads one reply and throws
		// FtpException unless the reply is a positive completion; the finally clause traces exit
		// on both success and failure.
		try
		{
			Ftp.TraceEntry(className, "Change", new object[]{pathName});

			ChangeWorkingDirectoryCommand command;
			FtpCommandReply reply;
			string message;

			command = new ChangeWorkingDirectoryCommand();

			command.PathName = pathName;

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				message = "Change working directory failed - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			// Rethrowing the caught variable resets the exception's stack trace to this point.
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "Change");
		}
	}

	/// <summary>
	/// Change to the parent directory.
	/// </summary>
	public void ChangeToParent()
	{
		try
		{
			Ftp.TraceEntry(className, "ChangeToParent", new object[0]);

			ChangeToParentDirectoryCommand command;
			FtpCommandReply reply;
			string message;

			command = new ChangeToParentDirectoryCommand();

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				message = "Change to parent directory failed - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "ChangeToParent");
		}
	}

	/// <summary>
	/// Remove the remote directory.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
	public void Remove(string pathName)
	{
		try
		{
			Ftp.TraceEntry(className, "Remove", new object[]{pathName});

			RemoveDirectoryCommand command;
			FtpCommandReply reply;
			string message;

			command = new RemoveDirectoryCommand();

			command.PathName = pathName;

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				message = "Remove directory failed - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "Remove");
		}
	}

	/// <summary>
	/// Create the remote directory.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
	public void Make(string pathName)
	{
		try
		{
			Ftp.TraceEntry(className, "Make", new object[]{pathName});

			MakeDirectoryCommand command;
			FtpCommandReply reply;
			string message;

			command = new MakeDirectoryCommand();

			command.PathName = pathName;

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();
			
			if (!reply.IsPositiveCompletionReply())
			{
				message = "Make directory failed - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "Make");
		}
	}
	
	/// <summary>
	/// Get the current remote directory.
	/// </summary>
	/// <returns>The current remote directory.</returns>
	public string GetCurrent()
	{
		string	currentDirectory = null;
		
		try
		{
			Ftp.TraceEntry(className, "GetCurrent", new object[0]);

			PrintWorkingDirectoryCommand command;
			FtpCommandReply	reply;
			string	message;

			command = new PrintWorkingDirectoryCommand();

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				message = "Get current directory failed - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}

			// Takes the text between the first and the last double quote of the reply, so a quote
			// inside the path stays in the result; a reply with fewer than two quotes fails the
			// match.
			Regex regex = new Regex("(?<=\").*(?=\")");
			Match match = regex.Match(reply.Text);

			if (!match.Success)
			{
				message = "Badly formed current directory response - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}

			// The result is assigned before return so the finally clause can trace it.
			currentDirectory = match.Value;

			return currentDirectory;
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "GetCurrent", currentDirectory);
		}
	}

	/// <summary>
	/// Get the directory list.
	/// </summary>
	/// <param name="pathName">Directory path name.</param>
	/// <returns>Directory list.</returns>
	public string[] List(string pathName)
	{
		// The list transfer needs two replies on the command connection: a preliminary one after
		// the command and a completion one after the data has been read.
		string[]	directoryList = null;
		FtpCommandReply	reply;
		ArrayList	list;

		try
		{
			Ftp.TraceEntry(className, "List", new object[]{pathName});

			// The data connection is opened before the command is sent, so it is ready when the
			// server starts the transfer.
			ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

			list = new ArrayList();

			ListCommand command;

			command = new ListCommand();

			command.PathName = pathName;

			ftpClient.FtpCommandConnection.Send(command);

			reply = ftpClient.FtpCommandConnection.Receive();

			// Only a preliminary reply means the transfer is starting; a completion reply at this
			// point is also treated as failure.
			if (!reply.IsPositivePreliminaryReply())
			{
				string	message;
				message = "Failed to list directory - " + reply.ToString();
				Ftp.Trace(message);
				throw new FtpException(message, reply);
			}

			Exception transferException = null;
			string	listLine = null;

			try
			{              
				// Accept is called even when the data connection is outbound; what it does in that
				// case depends on the data connection type.
				ftpClient.FtpDataConnection.Accept();

				StreamReader	reader;

				// Lines are decoded with the system default code page, so names outside that code
				// page may come back garbled.
				reader = new StreamReader(ftpClient.FtpDataConnection.Stream, System.Text.Encoding.Default);

				while ((listLine = reader.ReadLine()) != null)
				{
					if (Ftp.TraceEnabled)
						Ftp.Trace("List line: " + listLine);

					list.Add(listLine);

					// Fires once per line while the transfer is still running, before the final
					// reply arrives.
					OnListLineAvailable(listLine);
				}

				// Closing the data connection marks the end of the transfer, which the server
				// needs before it sends the completion reply.
				ftpClient.FtpDataConnection.Disconnect();
			}
			catch (Exception exception)
			{
				// A transfer error is held back so the completion reply is still read, which keeps
				// replies and commands in step on the command connection.
				transferException = exception;
			}

			reply = ftpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				string	message;
				message = "Failed to list directory - " + reply.ToString();
				Ftp.Trace(message);
				// A failing completion reply takes priority over any held transfer error.
				throw new FtpException(message, reply);
			}

			if (transferException != null)
				throw transferException;

			directoryList = (string[])list.ToArray(typeof(string));

			return directoryList;
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			// Runs on every path, so the data connection may already have been disconnected at
			// this point.
			ftpClient.FtpDataConnection.Disconnect();
			Ftp.TraceExit(className, "List");
		}
	}
	
	/// <summary>
	/// Determine if the remote directory exists.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
	public bool Exists(string pathName)
	{
		// Exists lists the parent directory and compares each parsed item name with the last path
		// segment, for example "/a/b/" lists "/a" and looks for "b".
		bool	exists = false;

		try
		{
			Ftp.TraceEntry(className, "Exists", new object[]{pathName});

			string[]	listLines;

			// For a name with no '/', the parent is null and the list command is sent with a null
			// path.
			listLines = List(GetParentDirectory(pathName));

			DirectoryListItem[]	directoryListItems;

			directoryListItems = DirectoryListParser.ParseDirectoryList(listLines);

			string path = GetRelativeDirectory(pathName);

			foreach (DirectoryListItem directoryListItem in directoryListItems)
			{
				// The name comparison is ordinal and case-sensitive, and the item type is not
				// checked, so a file with the same name also counts as found.
				if (directoryListItem.Name == path)
				{
					exists = true;
					return exists;
				}
			}

			return false;
		}
		catch (Exception exception)
		{
			Ftp.Trace(exception);
			throw exception;
		}
		finally
		{
			Ftp.TraceExit(className, "Exists", exists);
		}
	}
	
  /// <summary>
  /// Background calls run the blocking method through this delegate's BeginInvoke; EndChange
  /// recovers the delegate from the result to call EndInvoke.
  /// </summary>
  private delegate void ChangeCallback(string pathName);
  
	/// <summary>
	/// Initiates an asynchronous change remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginChange(string pathName)
  {
    return BeginChange(pathName, null);
  }
	
	/// <summary>
	/// Initiates an asynchronous change remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginChange(string pathName, object stateObject)
  {
    // Overloads without a callback raise ChangeCompleted when the work finishes; passing your own
    // callback bypasses the event.
    return BeginChange(pathName, stateObject, new AsyncCallback(ChangeAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous change remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginChange(string pathName, object stateObject, AsyncCallback asyncCallback)
  {
    ChangeCallback	changeCallback = new ChangeCallback(Change);
    // The caller's state object is passed to BeginInvoke and is available on the returned
    // IAsyncResult.
    return changeCallback.BeginInvoke(pathName, asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the change remote directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public void EndChange(IAsyncResult asyncResult)
  {
    // The cast only succeeds for an IAsyncResult returned by BeginChange; EndInvoke rethrows any
    // exception raised by Change.
    ChangeCallback changeCallback = (ChangeCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    changeCallback.EndInvoke(asyncResult);
  } 
  
  private delegate void ChangeToParentCallback();
  
	/// <summary>
	/// Initiates an asynchronous change to parent directory operation.
	/// </summary>
  public IAsyncResult BeginChangeToParent()
  {
    return BeginChangeToParent(null);
  }
	
	/// <summary>
	/// Initiates an asynchronous change to parent directory operation.
	/// </summary>
  public IAsyncResult BeginChangeToParent(object stateObject)
  {
    return BeginChangeToParent(stateObject, new AsyncCallback(ChangeToParentAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous change to parent directory operation.
	/// </summary>
  public IAsyncResult BeginChangeToParent(object stateObject, AsyncCallback asyncCallback)
  {
		ChangeToParentCallback changeToParentCallback = new ChangeToParentCallback(ChangeToParent);
    return changeToParentCallback.BeginInvoke(asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the change to parent directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public void EndChangeToParent(IAsyncResult asyncResult)
  {
    ChangeToParentCallback changeToParentCallback = (ChangeToParentCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    changeToParentCallback.EndInvoke(asyncResult);
  } 
  
  private delegate void RemoveCallback(string pathName);
  
	/// <summary>
	/// Initiates an asynchronous remove remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginRemove(string pathName)
  {
    return BeginRemove(pathName, null);
  }
	
	/// <summary>
	/// Initiates an asynchronous remove remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginRemove(string pathName, object stateObject)
  {
    return BeginRemove(pathName, stateObject, new AsyncCallback(RemoveAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous remove remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginRemove(string pathName, object stateObject, AsyncCallback asyncCallback)
  {
    RemoveCallback	removeCallback = new RemoveCallback(Remove);
    return removeCallback.BeginInvoke(pathName, asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the remove remote directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public void EndRemove(IAsyncResult asyncResult)
  {
    RemoveCallback removeCallback = (RemoveCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    removeCallback.EndInvoke(asyncResult);
  } 
  
  private delegate void MakeCallback(string pathName);
  
	/// <summary>
	/// Initiates an asynchronous make remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginMake(string pathName)
  {
    return BeginMake(pathName, null);
  }
	
	/// <summary>
	/// Initiates an asynchronous make remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginMake(string pathName, object stateObject)
  {
    return BeginMake(pathName, stateObject, new AsyncCallback(MakeAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous make remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginMake(string pathName, object stateObject, AsyncCallback asyncCallback)
  {
    MakeCallback	makeCallback = new MakeCallback(Make);
    return makeCallback.BeginInvoke(pathName, asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the make remote directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public void EndMake(IAsyncResult asyncResult)
  {
    MakeCallback makeCallback = (MakeCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    makeCallback.EndInvoke(asyncResult);
  } 
  
  private delegate string GetCurrentCallback();
  
	/// <summary>
	/// Initiates an asynchronous get current remote directory operation.
	/// </summary>
  public IAsyncResult BeginGetCurrent()
  {
    return BeginGetCurrent(null);
  }
	
	/// <summary>
	/// Initiates an asynchronous get current remote directory operation.
	/// </summary>
  public IAsyncResult BeginGetCurrent(object stateObject)
  {
    return BeginGetCurrent(stateObject, new AsyncCallback(GetCurrentAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous get current remote directory operation.
	/// </summary>
  public IAsyncResult BeginGetCurrent(object stateObject, AsyncCallback asyncCallback)
  {
    GetCurrentCallback	getCurrentCallback = new GetCurrentCallback(GetCurrent);
    return getCurrentCallback.BeginInvoke(asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the get current remote directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public string EndGetCurrent(IAsyncResult asyncResult)
  {
    GetCurrentCallback getCurrentCallback = (GetCurrentCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    return getCurrentCallback.EndInvoke(asyncResult);
  } 
  
  private delegate string[] ListCallback(string pathName);
  
	/// <summary>
	/// Initiates an asynchronous list remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginList(string pathName)
  {
    return BeginList(pathName, null);
  }
	
	/// <summary>
	/// Initiates an asynchronous list remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginList(string pathName, object stateObject)
  {
    return BeginList(pathName, stateObject, new AsyncCallback(ListAsyncCallback));
  }
	
	/// <summary>
	/// Initiates an asynchronous list remote directory operation.
	/// </summary>
	/// <param name="pathName">Remote directory path name.</param>
  public IAsyncResult BeginList(string pathName, object stateObject, AsyncCallback asyncCallback)
  {
    ListCallback	listCallback = new ListCallback(List);
    return listCallback.BeginInvoke(pathName, asyncCallback, stateObject);
  } 
  
	/// <summary>
	/// Handles the completion of the list remote directory operation.
	/// </summary>
	/// <remarks>This method blocks and does not return until the operation has completed.</remarks>
  public string[] EndList(IAsyncResult asyncResult)
  {
    ListCallback listCallback = (ListCallback)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
    return listCallback.EndInvoke(asyncResult);
  } 

  /// <summary>
  /// Only one trailing '/' is removed. Examples: "/a/b/" gives "/a", "/a" gives "/", "a" gives
  /// null. A null path throws.
  /// </summary>
  private string GetParentDirectory(string pathName)
  {
		// Remove directory separator at the end.
		if (pathName.EndsWith("/"))
			pathName = pathName.Substring(0, pathName.Length - 1);

    int lastDirectorySeparatorIndex = pathName.LastIndexOf('/');

    switch (lastDirectorySeparatorIndex)
    {
      case -1: // No directory found.
        return null;

      // A separator at index 0 means the path is directly under the root.
      case 0: // Root directory.
        return "/";

      default:
        return pathName.Substring(0, lastDirectorySeparatorIndex);
    }
  }

  /// <summary>
  /// Returns the last segment with one trailing '/' removed. Examples: "/a/b/" gives "b", "a" gives
  /// "a", and "/" gives an empty string.
  /// </summary>
  private string GetRelativeDirectory(string pathName)
  {
		// Remove directory separator at the end.
		if (pathName.EndsWith("/"))
			pathName = pathName.Substring(0, pathName.Length - 1);

    int lastDirectorySeparatorIndex = pathName.LastIndexOf('/');

    if (lastDirectorySeparatorIndex == -1)
      return pathName;

    return pathName.Substring(lastDirectorySeparatorIndex+1);
  }

  private void OnChangeCompleted(IAsyncResult asyncResult)
  {
    if (ChangeCompleted != null)
    {
      // With a synchronizing object the handler is queued on that object's thread and does not
      // block this one; otherwise it runs on the worker thread.
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(ChangeCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.ChangeCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }

  private void OnChangeToParentCompleted(IAsyncResult asyncResult)
  {
    if (ChangeToParentCompleted != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(ChangeToParentCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.ChangeToParentCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }

  private void OnRemoveCompleted(IAsyncResult asyncResult)
  {
    if (RemoveCompleted != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(RemoveCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.RemoveCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }

  private void OnMakeCompleted(IAsyncResult asyncResult)
  {
    if (MakeCompleted != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(MakeCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.MakeCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }

  private void OnGetCurrentCompleted(IAsyncResult asyncResult)
  {
    if (GetCurrentCompleted != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(GetCurrentCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.GetCurrentCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }

  /// <summary>
  /// Each line is a separate event, so with a synchronizing object a handler may run after List has
  /// returned.
  /// </summary>
  private void OnListLineAvailable(string listLine)
  {
    if (ListLineAvailable != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(ListLineAvailable, new object[]{this, new ListLineAvailableEventArgs(listLine)});
      else
        this.ListLineAvailable(this, new ListLineAvailableEventArgs(listLine));
    }
  }

  private void OnListCompleted(IAsyncResult asyncResult)
  {
    if (ListCompleted != null)
    {
      if (this.ftpClient.SynchronizingObject != null)
        this.ftpClient.SynchronizingObject.BeginInvoke(ListCompleted, new object[]{this, new FtpOperationCompletedEventArgs(asyncResult)});
      else
        this.ListCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
    }
  }
	
  private void ChangeAsyncCallback(IAsyncResult asyncResult)
  {
    OnChangeCompleted(asyncResult);
  }
	
  private void ChangeToParentAsyncCallback(IAsyncResult asyncResult)
  {
    OnChangeToParentCompleted(asyncResult);
  }
	
  private void RemoveAsyncCallback(IAsyncResult asyncResult)
  {
    OnRemoveCompleted(asyncResult);
  }
	
  private void MakeAsyncCallback(IAsyncResult asyncResult)
  {
    OnMakeCompleted(asyncResult);
  }
	
  private void GetCurrentAsyncCallback(IAsyncResult asyncResult)
  {
    OnGetCurrentCompleted(asyncResult);
  }
	
  private void ListAsyncCallback(IAsyncResult asyncResult)
  {
    OnListCompleted(asyncResult);
  }
}
} // namespace ComponentSpace.Ftp
