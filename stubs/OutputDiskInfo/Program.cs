// Stand-in for OutputDiskInfo.exe, the vendor tool that reads the drives' SMART data and writes
// DiskInfo.xml beside itself, where GamingCenter reads it after the tool exits. It asks Windows'
// storage management (WMI root\Microsoft\Windows\Storage: MSFT_PhysicalDisk and its
// MSFT_StorageReliabilityCounter) for the internal drives. The first two SSDs become SSD1 and SSD2
// and the first HDD becomes HDD. Each node has nine children whose Data attributes are, in order:
// model, serial number, interface, firmware, size in GB, power-on hours, power-on count,
// temperature in °C and wear in %. A drive that is absent has "null" in every slot, and a value
// Windows does not report is "null". Nothing is printed, since GamingCenter never reads the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Xml;

namespace OutputDiskInfo
{
    static class Program
    {
        const int MediaTypeHDD = 3, MediaTypeSSD = 4, BusTypeUSB = 7, BusTypeNVMe = 17;
        static readonly string[] BusTypeNames = { "Unknown", "SCSI", "ATAPI", "ATA", "1394", "SSA", "Fibre Channel", "USB", "RAID", "iSCSI", "SAS", "SATA", "SD", "MMC", "Virtual", "File Backed Virtual", "Storage Spaces", "NVMe" };
        static readonly string[] SlotNames = { "Model", "Serial", "Interface", "Firmware", "Size", "PowerOnHours", "PowerOnCount", "Temperature", "Wear" };

        static int Main()
        {
            List<string[]> ssds = new List<string[]>();
            List<string[]> hdds = new List<string[]>();
            try
            {
                ReadDisks(ssds, hdds);
            }
            catch
            {
            }

            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Disk");
            doc.AppendChild(root);
            AddDisk(doc, root, "SSD1", ssds.Count > 0 ? ssds[0] : null);
            AddDisk(doc, root, "HDD", hdds.Count > 0 ? hdds[0] : null);
            AddDisk(doc, root, "SSD2", ssds.Count > 1 ? ssds[1] : null);
            doc.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiskInfo.xml"));
            return 0;
        }

        static void ReadDisks(List<string[]> ssds, List<string[]> hdds)
        {
            SortedDictionary<int, ManagementObject> disks = new SortedDictionary<int, ManagementObject>();
            ManagementScope scope = new ManagementScope("\\\\.\\root\\Microsoft\\Windows\\Storage");
            ObjectQuery query = new ObjectQuery("SELECT * FROM MSFT_PhysicalDisk");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                foreach (ManagementObject disk in searcher.Get())
                {
                    int id;
                    if (int.TryParse(Convert.ToString(disk["DeviceId"]), out id))
                        disks[id] = disk;
                }
            }

            foreach (ManagementObject disk in disks.Values)
            {
                int mediaType = Convert.ToInt32(disk["MediaType"]);
                int busType = Convert.ToInt32(disk["BusType"]);
                if (busType == BusTypeUSB)
                    continue;
                bool ssd = mediaType == MediaTypeSSD || (mediaType != MediaTypeHDD && busType == BusTypeNVMe);
                if (!ssd && mediaType != MediaTypeHDD)
                    continue;

                string[] slots = new string[SlotNames.Length];
                slots[0] = Text(disk["FriendlyName"]);
                slots[1] = Text(disk["SerialNumber"]);
                slots[2] = busType < BusTypeNames.Length ? BusTypeNames[busType] : busType.ToString();
                slots[3] = Text(disk["FirmwareVersion"]);
                slots[4] = disk["Size"] == null ? null : (Convert.ToUInt64(disk["Size"]) / 1000000000UL).ToString();
                try
                {
                    foreach (ManagementObject counter in disk.GetRelated("MSFT_StorageReliabilityCounter"))
                    {
                        slots[5] = Text(counter["PowerOnHours"]);
                        slots[6] = Text(counter["StartStopCycleCount"]);
                        slots[7] = Text(counter["Temperature"]);
                        slots[8] = Text(counter["Wear"]);
                    }
                }
                catch
                {
                }
                (ssd ? ssds : hdds).Add(slots);
            }
        }

        static string Text(object value)
        {
            return value == null ? null : value.ToString().Trim();
        }

        static void AddDisk(XmlDocument doc, XmlElement root, string name, string[] slots)
        {
            XmlElement node = doc.CreateElement(name);
            for (int i = 0; i < SlotNames.Length; i++)
            {
                XmlElement child = doc.CreateElement(SlotNames[i]);
                string value = slots == null ? null : slots[i];
                child.SetAttribute("Data", string.IsNullOrEmpty(value) ? "null" : value);
                node.AppendChild(child);
            }
            root.AppendChild(node);
        }
    }
}
