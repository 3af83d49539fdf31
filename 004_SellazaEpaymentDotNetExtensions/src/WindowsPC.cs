using System.Management;
using System;

namespace Sellaza.Epayment.DotNetExtensions
{
    /// <summary>
    /// Identifiers for a Windows PC
    /// </summary>
    public class WindowsPC : ComputerSystem
    {
        private string cpuId;
        private string title;
        private string biosId;
        private string diskId;
        private string motherboardId;
        private string videoControllerId;
        private string videoControllerIdOld;
        private string networkCardId;
        private string localInstallId;

        public WindowsPC()
        {
        }

		private ManagementObjectCollection GetMoc(string wmiClass)
		{
			using (ManagementClass mc = new ManagementClass(wmiClass))
			{
				return mc.GetInstances();
			}
		}
		
		private string GetValue(ManagementObjectCollection moc, string property, string propertyThatMustContainTrue = null)
		{
			string result = "";
			object val;

			foreach(ManagementObject mo in moc) 
			{
				using (mo)
				{
					if (propertyThatMustContainTrue == null || object.Equals(mo[propertyThatMustContainTrue], true))
					{
						val = mo[property];
						if (val != null)
						{
							result = val.ToString().Trim();
							break;
						}
					}
				}
			}
			
			return result;
		}
		
        /// <summary>
        /// CPU id logic:
        /// 
        /// Only use Id information which comes from the CPU, nothing else which is part of the motherboard
        /// 
        /// UniqueId is almost always nothing
        /// ProcessorId is sometimes the same on different PCs (pure machine copies)
        /// The only seldom repeating values are Name, Manufacturer, and MaxClockSpeed
        /// </summary>
        public override string CPUId
        {
            get
            {
                if (this.cpuId == null)
                {
                    using (ManagementObjectCollection moc = GetMoc("Win32_Processor"))
                    {
                        this.cpuId = GetValue(moc, "UniqueId");
                        if (this.cpuId == "")
                        {
                            this.cpuId = GetValue(moc, "ProcessorId");
                            if (this.cpuId == "")
                            {
                                this.cpuId = GetValue(moc, "Name");
                                if (this.cpuId == "")
                                {
                                    this.cpuId = GetValue(moc, "Manufacturer");
                                }
                                this.cpuId += GetValue(moc, "MaxClockSpeed");
                            }
                        }
                    }
                }

                return this.cpuId;
            }
        }

        /// <summary>
        /// Computer title
        /// </summary>
        public override string Title
        {
            get
            {
                if (this.title == null)
                {
					using (ManagementObjectCollection moc = GetMoc("Win32_ComputerSystem"))
					this.title = Strings.Join(" ", new object[] { GetValue(moc, "Manufacturer"), GetValue(moc, "Model") });
                }

                return this.title;
            }
        }
		
        /// <summary>
		/// Basic Input Output System
        /// </summary>
        public override string BiosId
        {
            get
            {
                if (this.biosId == null)
                {
					using (ManagementObjectCollection moc = GetMoc("Win32_BIOS"))
					this.biosId =	GetValue(moc, "Manufacturer") +			// Usually the bios manufacturer
									GetValue(moc, "SMBIOSBIOSVersion") +
									GetValue(moc, "IdentificationCode") +		// Usually empty
									GetValue(moc, "SerialNumber") +				// No serial number on some VMs
									GetValue(moc, "ReleaseDate") +
									GetValue(moc, "Version");
                }

                return this.biosId;
            }
        }

        /// <summary>
        /// Hard drive
        /// </summary>
        public override string DiskId
        {
            get
            {
                if (this.diskId == null)
                {
					using (ManagementObjectCollection moc = GetMoc("Win32_DiskDrive"))
                    this.diskId =
						GetValue(moc, "Model") +
						GetValue(moc, "Manufacturer") +
						GetValue(moc, "Signature") +
						GetValue(moc, "TotalHeads");
                }

                return this.diskId;
            }
        }

        /// <summary>
        /// Motherboard
        /// </summary>
        public override string MotherboardId
        {
            get
            {
                if (this.motherboardId == null)
                {
					using (ManagementObjectCollection moc = GetMoc("Win32_BaseBoard"))
                    this.motherboardId =
						GetValue(moc, "Model") +			// No value on some VMs
						GetValue(moc, "Manufacturer") +		// Dell on new hardware                       
						GetValue(moc, "Name") +				// Base Board                                 
						GetValue(moc, "SerialNumber");		// No value on some VMs                 
                }

                return this.motherboardId;
            }
        }

        /// <summary>
        /// Video card
        /// </summary>
        public override string VideoControllerId
        {
            get
            {
                if (this.videoControllerId == null)
                {
					using (ManagementObjectCollection moc = GetMoc("Win32_VideoController"))
					this.videoControllerId = GetValue(moc, "Name");
                }

                return this.videoControllerId;
            }
        }

        /// <summary>
        /// Video card versiom
        /// </summary>
		[Obsolete("Not used for new device id")]
        public override string VideoControllerIdOld
        {
            get
            {
                if (this.videoControllerIdOld == null)
                {
                    using (ManagementObjectCollection moc = GetMoc("Win32_VideoController"))
                    this.videoControllerIdOld = GetValue(moc, "DriverVersion") + GetValue(moc, "Name");
                }

                return this.videoControllerIdOld;
            }
        }
		
        /// <summary>
        /// Mac Address (only if IPEnabled).
        /// </summary>
		[Obsolete("Not used for new device id")]
        public override string NetworkCardId
        {
            get
            {
                if (this.networkCardId == null)
                {
                    using (ManagementObjectCollection moc = GetMoc("Win32_NetworkAdapterConfiguration"))
					this.networkCardId = GetValue(moc, "MACAddress", "IPEnabled");
                }

                return this.networkCardId;
            }
        }

        /// <summary>
		/// Returns the Local Install Id which is based on the Creation Date of the Base Directory. This will most likely never change.
        /// </summary>
        public override string LocalInstallId
        {
            get
            {
                if (this.localInstallId == null)
                {
					this.localInstallId = 
						System.IO.Directory.GetCreationTimeUtc(
							AppDomain.CurrentDomain.BaseDirectory).Ticks.ToString();
                }

                return this.localInstallId;
            }
        }
    }
}
