/*
 * Collects hardware identifiers of the local Windows machine through WMI queries, plus one install
 * identifier taken from the file system, for the identity properties of ComputerSystem. Each
 * property runs its query only on its first read and keeps the string in a backing field, which
 * later reads return. GetMoc fetches all instances of a WMI class, and GetValue picks one property
 * value out of them.
 */
using System;
using System.IO;
using System.Management;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.Module
{
	/// <summary>
	/// Represents a Windows-based PC or Server
	/// </summary>
	public class WindowsPC : ComputerSystem
	{
		public WindowsPC()
			: base()
		{
		}

		/// <summary>
		/// Returns every instance of the named WMI class; the ManagementClass itself is disposed
		/// when the method returns.
		/// </summary>
		private ManagementObjectCollection GetMoc(string wmiClass)
		{
			using ManagementClass managementClass = new ManagementClass(wmiClass);
			return managementClass.GetInstances();
		}

		/// <summary>
		/// Scans the instances in order and returns the trimmed text of the first non-null value of
		/// property. With a filter name, only instances whose filter value equals a boxed true
		/// count. Every inspected instance is disposed, and the result is an empty string when
		/// nothing matches.
		/// </summary>
		private string GetValue(ManagementObjectCollection moc, string property, string propertyThatMustContainTrue = null)
		{
			string result = "";
			foreach (ManagementObject mo in moc)
			{
				using (mo)
				{
					if (propertyThatMustContainTrue == null || object.Equals(mo[propertyThatMustContainTrue], true))
					{
						object o = mo[property];
						if (o != null)
						{
							result = o.ToString().Trim();
							break;
						}
					}
				}
			}

			return result;
		}

		string cpuId;
		public override string CPUId
		{
			get
			{
				// When nothing is found, the cached value is an empty string rather than null, so
				// a lookup that found nothing is not repeated.
				if (cpuId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_Processor");
					cpuId = GetValue(moc, "UniqueId");
					if (cpuId == "")
					{
						cpuId = GetValue(moc, "ProcessorId");
						if (cpuId == "")
						{
							cpuId = GetValue(moc, "Name");
							if (cpuId == "")
							{
								cpuId = GetValue(moc, "Manufacturer"); // make sure we have at least something unique ?
							}
							// Example: with UniqueId and ProcessorId empty, Name "Cpu" and
							// MaxClockSpeed 3400 give "Cpu3400".
							cpuId += GetValue(moc, "MaxClockSpeed");
						}
					}
				}
				return cpuId;
			}
		}

		string title;
		public override string Title
		{
			get
			{
				if (title == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_ComputerSystem");
					title = Strings.Join(" ", GetValue(moc, "Manufacturer"), GetValue(moc, "Model"));
				}
				return title;
			}
		}

		string biosId;
		public override string BiosId
		{
			get
			{
				if (biosId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_BIOS");
					// The parts are concatenated without separators, and an empty part simply
					// drops out.
					biosId =
						GetValue(moc, "Manufacturer") +
						GetValue(moc, "SMBIOSBIOSVersion") +
						GetValue(moc, "IdentificationCode") +
						GetValue(moc, "SerialNumber") +
						GetValue(moc, "ReleaseDate") +
						GetValue(moc, "Version");
				}
				return biosId;
			}
		}

		string diskId;
		public override string DiskId
		{
			get
			{
				if (diskId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_DiskDrive");
					diskId =
						GetValue(moc, "Model") +
						GetValue(moc, "Manufacturer") +
						GetValue(moc, "Signature") +
						GetValue(moc, "TotalHeads");
				}
				return diskId;
			}
		}

		string motherboardId;
		public override string MotherboardId
		{
			get
			{
				if (motherboardId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_BaseBoard");
					motherboardId =
						GetValue(moc, "Model") +
						GetValue(moc, "Manufacturer") +
						GetValue(moc, "Name") +
						GetValue(moc, "SerialNumber");
				}
				return motherboardId;
			}
		}

		string videoControllerId;
		public override string VideoControllerId
		{
			get
			{
				if (videoControllerId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_VideoController");
					videoControllerId = GetValue(moc, "Name");
				}
				return videoControllerId;
			}
		}

		string videoControllerIdOld;
		[Obsolete("Not used for new device id")]
		public override string VideoControllerIdOld
		{
			get
			{
				if (videoControllerIdOld == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_VideoController");
					videoControllerIdOld = GetValue(moc, "DriverVersion") + GetValue(moc, "Name");
				}
				return videoControllerIdOld;
			}
		}

		string networkCardId;
		[Obsolete("Not used for new device id")]
		public override string NetworkCardId
		{
			get
			{
				if (networkCardId == null)
				{
					using ManagementObjectCollection moc = GetMoc("Win32_NetworkAdapterConfiguration");
					// Takes the MAC address of the first adapter whose IPEnabled is true.
					networkCardId = GetValue(moc, "MACAddress", "IPEnabled");
				}
				return networkCardId;
			}
		}

		string localInstallId;
		public override string LocalInstallId
		{
			get
			{
				if (localInstallId == null)
				{
					// Uses the UTC creation time of the application base directory, as ticks, so
					// the value changes when that folder is recreated.
					localInstallId = Directory.GetCreationTimeUtc(AppDomain.CurrentDomain.BaseDirectory).Ticks.ToString();
				}
				return localInstallId;
			}
		}
	}
}
