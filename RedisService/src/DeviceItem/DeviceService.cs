/*
 * Plain data holders that describe a device as a tree: a DeviceService carries a database index,
 * name, address and line number and owns a list of Groups, each of which owns its own list of
 * Items.
 */
using Common;
using RedisService.Redis;
using StackExchange.Redis;
using System.Collections.Generic;

namespace RedisService.DeviceItem
{
    public class DeviceService
    {
        public int DBIndex { get; set; }
        public string Name { get; set; }
        public string IP { get; set; }
        public string LineNo { get; set; }
        public List<Group> Groups { get; set; }
    }

    public class Group
    {
        public string Name { get; set; }
        public int Num { get; set; }

        public List<Item> Items { get; set; }
    }

    public class Item
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public int ClientHandle { get; set; }
        public string Description { get; set; }
    }
}
