// Stands in for WMI (System.Management), which Mono does not implement: answers the two queries
// CrawlerSystem.GetStatus makes, "SELECT * FROM Win32_Processor" (LoadPercentage) and
// "SELECT * FROM CIM_OperatingSystem" (memory sizes in KB), from Linux's /proc.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string queryString) : base(queryString)
        {
        }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> _properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object this[string propertyName]
        {
            // Any property this stub does not fill throws KeyNotFoundException. Each object
            // carries only LoadPercentage or the four memory sizes, not the full set of WMI
            // properties.
            get { return _properties[propertyName]; }
        }
    }

    public class ManagementObjectSearcher
    {
        readonly ObjectQuery _query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            _query = query;
        }

        public IEnumerable Get()
        {
            // This stub understands only the bare form "SELECT * FROM class", and only for the two
            // classes below. Any other query throws NotSupportedException, including one with a
            // WHERE clause or a column list, where WMI would answer it.
            var match = Regex.Match(_query.QueryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            var className = match.Success ? match.Groups[1].Value : null;
            if (string.Equals(className, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
                return Processors();
            if (string.Equals(className, "CIM_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                return new[] { OperatingSystem() };
            throw new NotSupportedException("Query not answered: " + _query.QueryString);
        }

        /// <summary>
        /// One object per physical processor (socket), its LoadPercentage the busy share of its
        /// cores over half a second.
        /// </summary>
        static List<ManagementObject> Processors()
        {
            // /proc/cpuinfo gives each logical cpu's socket ("physical id"); without it all are one.
            var socketOfCpu = new Dictionary<string, string>();
            string cpu = null;
            foreach (var line in File.ReadAllLines("/proc/cpuinfo"))
            {
                var parts = line.Split(':');
                if (parts.Length < 2) continue;
                var key = parts[0].Trim();
                if (key == "processor") socketOfCpu[cpu = "cpu" + parts[1].Trim()] = "0";
                else if (key == "physical id" && cpu != null) socketOfCpu[cpu] = parts[1].Trim();
            }

            var before = CpuTimes();
            Thread.Sleep(500);
            var after = CpuTimes();

            var result = new List<ManagementObject>();
            foreach (var socket in socketOfCpu.GroupBy(c => c.Value).OrderBy(c => c.Key))
            {
                long busy = 0, total = 0;
                foreach (var item in socket)
                {
                    if (!before.ContainsKey(item.Key) || !after.ContainsKey(item.Key)) continue;
                    total += after[item.Key][0] - before[item.Key][0];
                    busy += after[item.Key][1] - before[item.Key][1];
                }
                var load = total > 0 ? (ushort)Math.Round(100.0 * busy / total) : (ushort)0;
                result.Add(new ManagementObject(new Dictionary<string, object> { { "LoadPercentage", load } }));
            }
            return result;
        }

        /// <summary>Per logical cpu of /proc/stat: { all ticks, busy ticks (all but idle and iowait) }.</summary>
        static Dictionary<string, long[]> CpuTimes()
        {
            var result = new Dictionary<string, long[]>();
            foreach (var line in File.ReadAllLines("/proc/stat"))
            {
                var fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 6 || !Regex.IsMatch(fields[0], @"^cpu\d+$")) continue;
                var ticks = fields.Skip(1).Take(8).Select(long.Parse).ToArray();
                var all = ticks.Sum();
                result[fields[0]] = new[] { all, all - ticks[3] - ticks[4] };
            }
            return result;
        }

        /// <summary>Memory sizes in KB from /proc/meminfo; virtual memory is RAM plus swap.</summary>
        static ManagementObject OperatingSystem()
        {
            var info = new Dictionary<string, ulong>();
            foreach (var line in File.ReadAllLines("/proc/meminfo"))
            {
                var match = Regex.Match(line, @"^(\w+):\s+(\d+)");
                if (match.Success) info[match.Groups[1].Value] = ulong.Parse(match.Groups[2].Value);
            }
            var available = info.ContainsKey("MemAvailable") ? info["MemAvailable"] : info["MemFree"];
            return new ManagementObject(new Dictionary<string, object>
            {
                { "TotalVisibleMemorySize", info["MemTotal"] },
                { "TotalVirtualMemorySize", info["MemTotal"] + info["SwapTotal"] },
                { "FreePhysicalMemory", available },
                { "FreeVirtualMemory", available + info["SwapFree"] },
            });
        }
    }
}
