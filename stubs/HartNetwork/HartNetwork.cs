// Stand-in for the controller's HART channels and the devices on them (a device is not rebuilt):
// the devices are read from a text file, a line `channel;master;tag;device type;short address`
// each; a line starting with # is a comment.
using System;
using System.Collections.Generic;
using System.IO;

namespace Hart
{
    /// <summary>
    /// A HART device on one of the controller's channels.
    /// </summary>
    public class HartDevice
    {
        public string Channel { get; set; }

        public string Master { get; set; }

        public string Tag { get; set; }

        public string DeviceType { get; set; }

        public int ShortAddress { get; set; }

        public Guid Id { get; } = Guid.NewGuid();
    }

    public static class HartNetwork
    {
        /// <summary>
        /// Reads the devices from the file, in its order.
        /// </summary>
        public static List<HartDevice> Load(string path)
        {
            var devices = new List<HartDevice>();
            foreach (var line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                var fields = line.Split(';');
                devices.Add(new HartDevice
                {
                    Channel = fields[0].Trim(),
                    Master = fields[1].Trim(),
                    Tag = fields[2].Trim(),
                    DeviceType = fields[3].Trim(),
                    ShortAddress = int.Parse(fields[4].Trim())
                });
            }

            return devices;
        }
    }
}
