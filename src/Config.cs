//请不要修改此文件

using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Specialized;

namespace SolnoRex
{
    /// <summary>
    /// 读取配置文件的数据类型
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Holds every key/value pair in memory; Write changes only this collection, so nothing
        /// reaches the file until Save is called.
        /// </summary>
        NameValueCollection nv;
		public string FileName;

		/// <summary>
		/// The default file sits next to the executable, e.g. "app.exe" is paired with
		/// "app.exe.dat".
		/// </summary>
		public Config() : this(Application.ExecutablePath+".dat")
        {
        }
		public Config(string FileName)
        {
			this.FileName = FileName;
					
            nv = new NameValueCollection();
            
            // Loading runs at construction; if the file does not exist the collection simply stays
            // empty.
            Load();
        }
		private void Load()
        {
			string xBuf;
			int xFind;
            nv.Clear();
            if (File.Exists(FileName))
            {
                using (StreamReader sr = File.OpenText (FileName))
                {
                    while (true)
                    {
                        xBuf = sr.ReadLine();
                        if (xBuf == null) break;
                        xFind = xBuf.IndexOf ('=');
                        // Only the first '=' splits key from value, so values may contain '=';
                        // lines without '=', blank ones too, are skipped and a repeated key keeps
                        // its last value.
                        if (xFind >= 0) nv[xBuf.Substring(0,xFind)] = xBuf.Substring (xFind + 1);
                    }
                }
            }
        }

        public void Save(string FileName)
        {
			// Later calls to the parameterless Save also target this new path.
			this.FileName = FileName;
			Save();
        }
		public void Save()
        {
            // Opening with append set to false replaces the whole file, writing one "key=value"
            // line per entry.
            using (StreamWriter sw = new StreamWriter(FileName,false))
            {
                for(Int32 i=0;i<nv.Count;i++)
                    sw.WriteLine(nv.Keys[i]+"="+nv[nv.Keys[i]]);
            }
        }

        public string Read(string Key, string Def)
        {
            string xBuf;
            xBuf = nv[Key];
            // A missing or empty value yields Def; a non-empty Def is also stored, so the next
            // Save writes it to the file.
            if (xBuf == null || xBuf == "")
            {
				if (Def != null && Def != "") Write (Key, Def);
				return Def;
			}
            else
                return xBuf.Trim();
        }

        public string Read(string Key)
        {
            return Read(Key, "");
        }
        /// <summary>
        /// The default goes in as a string and the result is parsed; if a stored "abc" is read with
        /// Def 5, parsing fails and 5 is returned.
        /// </summary>
        public int Read(string Key, int Def)
        {
            try
            {
                return int.Parse (Read(Key, Def.ToString()));
            } catch
            {
                return Def;
            }
        }
		public double Read(string Key, double Def)
		{
			try
			{
				// Both ToString and Parse use the current culture, so a file written under one
				// decimal separator may not parse under another.
				return double.Parse (Read(Key, Def.ToString()));
			} catch
			{
				return Def;
			}
		}
		public bool Read(string Key, bool Def)
		{
			try
			{
				return bool.Parse (Read(Key, Def.ToString()));
			} catch
			{
				return Def;
			}
		}
        public void Write(string Key, string Value)
        {
            nv[Key] = Value;
        }
		public void Write(string Key, bool Value)
		{
			Write (Key, Value.ToString());
		}
		public void Write (string Key, int Value)
		{
			Write (Key, Value.ToString());
		}
		public void Write (string Key, double Value)
		{
			Write (Key, Value.ToString());
		}
	}
    
   
}
