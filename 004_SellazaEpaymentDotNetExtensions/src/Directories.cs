using System;
using System.Security.Principal;
using System.Security.AccessControl;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.DotNetExtensions
{
  public static class Directories
  {
    /// <summary>
    /// Creates a new directory
    /// </summary>
    /// <param name="path">Relative or absolute path to the new directory.</param>
    /// <exception cref="ObjectExistsException">Thrown when the directory already exists</exception>
    /// <exception cref="IOException">Thrown when the directory could not be created</exception>
    /// <exception cref="SecurityException">Thrown when no appropriate access rights exist for the directory that should contain the new directory</exception>
    public static void CreateNew(string path)
    {
      if (System.IO.Directory.Exists(path))
      {
        throw new ObjectExistsException("path", path);
      }

      CreateWithRetry(path, "Can't create the directory \"{0}\". Reason: {1}. Do you want to retry?");
    }

    /// <summary>
    /// Deletes an directory (including subdirectories)
    /// </summary>
    /// <param name="path">Relative or absolute path to the directory.</param>
    /// <param name="retryMessage">(optional) The text which is displayed when the delete task fails.</param>
    public static void DeleteWithRetry(string path, string retryMessage = "Can't delete the directory \"{0}\". Reason: {1}. Do you want to retry?")
    {
      while (true)
      {
        try
        {
          System.IO.Directory.Delete(path, true);
          break;
        }
        catch (Exception ex)
        {
          // Show the exceptional error
          if (Dialogs.Ask(retryMessage, "Directories.Delete", path, ex.ToUserText()))
            continue;

          // Pass the exception
          throw;
        }
      }
    }

    /// <summary>
    /// Creates a new directory
    /// </summary>
    /// <param name="path">Relative or absolute path to the new directory.</param>
    /// <param name="retryMessage">(optional) The text which is displayed when the creation task fails.</param>
    public static void CreateWithRetry(string path, string retryMessage = "Can't create the directory \"{0}\". Reason: {1}. Do you want to retry?")
    {
      while (true)
      {
        try
        {
          System.IO.Directory.CreateDirectory(path);
          break;
        }
        catch (Exception ex)
        {
          // Show the exceptional error
          if (Dialogs.Ask(retryMessage, "Directories.CreateWithRetry", path, ex.ToUserText()))
            continue;

          // Pass the exception
          throw;
        }
      }
    }

    /// <summary>
    /// Copies a directory and optionally potential existing sub-directories.
    /// </summary>
    /// <param name="source">Source directory. If this directory does not exist, an error is raised.</param>
    /// <param name="destination">Destination directory. If this directory does not exist, it will be created.</param>
    /// <param name="merge">True, if an existing destination may be merged and target files may be overwritten (which is an error otherwise).</param>
    public static void Copy(string source, string destination, bool merge)
    {
      // Create the destination directory...
      if (System.IO.Directory.Exists(destination))
      {
        if (!merge)
        {
          throw new ObjectExistsException("destination", destination, new Argument("source", source), new Argument("merge", merge));
        }
      }
      else
      {
        System.IO.Directory.CreateDirectory(destination);
      }

      // Iterate through all files and directories in the source directory
      foreach (var entryPath in System.IO.Directory.EnumerateFileSystemEntries(source))
      {
        // Check if the item in the source directory is a subdirectory
        if (System.IO.Directory.Exists(entryPath))
        {
          Directories.Copy(entryPath, System.IO.Path.Combine(destination, System.IO.Path.GetFileName(entryPath)), merge);
        }
        else
        {
          // Copy file
          var destinationFile = System.IO.Path.Combine(destination, System.IO.Path.GetFileName(entryPath));
          System.IO.File.Copy(entryPath, destinationFile, merge);
        }
      }
    }

    public static void SetFullAccessForEverybody(string path)
    {
      IdentityReference identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
      FileSystemAccessRule fsRule = new FileSystemAccessRule(identity, FileSystemRights.Modify, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

      DirectorySecurity sec = System.IO.Directory.GetAccessControl(path);

      sec.AddAccessRule(fsRule);
      System.IO.Directory.SetAccessControl(path, sec);

    }
  }
}
