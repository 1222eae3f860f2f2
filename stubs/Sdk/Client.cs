// Stand-in for the host program's SDK (client session, users, personas, custom data objects).
// Custom data objects are plain files: <folder>/company/<name> and <folder>/users/<user>/<name>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Users;

namespace EllieMae.Encompass.Client
{
    public class Session
    {
        private readonly string currentUserId;

        public Session(string dataObjectFolder, UserList users, string currentUserId)
        {
            this.currentUserId = currentUserId;
            Users = users;
            DataExchange = new DataExchange(Path.Combine(dataObjectFolder, "company"));
            foreach (User user in users)
                user.DataObjectFolder = Path.Combine(dataObjectFolder, "users", user.ID);
        }

        public DataExchange DataExchange { get; }
        public UserList Users { get; }
        public string UserID => currentUserId;

        public User GetCurrentUser()
        {
            return Users.GetUser(currentUserId);
        }
    }

    public class DataExchange
    {
        private readonly string folder;

        public DataExchange(string folder)
        {
            this.folder = folder;
        }

        public DataObject GetCustomDataObject(string name)
        {
            return DataObject.FromFolder(folder, name);
        }
    }
}

namespace EllieMae.Encompass.BusinessObjects
{
    public class DataObject
    {
        public DataObject()
        {
            Data = new byte[0];
        }

        public DataObject(byte[] data)
        {
            Data = data;
        }

        public DataObject(string path)
        {
            Data = File.ReadAllBytes(path);
        }

        public byte[] Data { get; private set; }
        public int Size => Data.Length;

        public void Load(byte[] data)
        {
            Data = data;
        }

        internal static DataObject FromFolder(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            return File.Exists(path) ? new DataObject(path) : null;
        }

        internal void SaveToFolder(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name), Data);
        }
    }
}

namespace EllieMae.Encompass.BusinessObjects.Users
{
    public class Persona
    {
        public Persona(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override bool Equals(object obj)
        {
            return obj is Persona other && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Name.ToLowerInvariant().GetHashCode();
        }
    }

    public class PersonaList : List<Persona>
    {
        public PersonaList(IEnumerable<Persona> personas) : base(personas)
        {
        }

        public Persona GetPersonaByName(string name)
        {
            return this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class User
    {
        public string ID { get; set; }
        public string FullName { get; set; }
        public PersonaList Personas { get; set; }
        internal string DataObjectFolder { get; set; }

        public DataObject GetCustomDataObject(string name)
        {
            return DataObject.FromFolder(DataObjectFolder, name);
        }

        public void SaveCustomDataObject(string name, DataObject data)
        {
            data.SaveToFolder(DataObjectFolder, name);
        }

        public void DeleteCustomDataObject(string name)
        {
            File.Delete(Path.Combine(DataObjectFolder, name));
        }
    }

    /// <summary>The users of the stand-in server, read from a users file.</summary>
    public class UserList : List<User>
    {
        public PersonaList Personas { get; set; }

        public User GetUser(string id)
        {
            return this.FirstOrDefault(u => string.Equals(u.ID, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Reads {"Personas": [names], "Users": [{"ID", "FullName", "Personas": [names]}]}.</summary>
        public static UserList Load(string path)
        {
            var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(path));
            var list = new UserList { Personas = new PersonaList(data["Personas"].Select(p => new Persona((string)p))) };
            foreach (var u in data["Users"])
            {
                list.Add(new User
                {
                    ID = (string)u["ID"],
                    FullName = (string)u["FullName"],
                    Personas = new PersonaList(u["Personas"].Select(p => list.Personas.GetPersonaByName((string)p)))
                });
            }
            return list;
        }
    }
}

