using System;
using System.Reflection;

namespace TCLOCKPC
{
	/// <summary>
	/// Loads the settings, sets each NAME=VALUE argument into the field of that name, saves them
	/// when there were arguments, and prints every field.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			misReg reg = new misReg();
			reg.LoadRegistryInfo();
			foreach (string arg in args)
			{
				string[] pair = arg.Split(new char[] { '=' }, 2);
				FieldInfo field = typeof(misReg).GetField(pair[0]);
				field.SetValue(reg, Convert.ChangeType(pair[1], field.FieldType));
			}
			if (args.Length > 0)
			{
				reg.SaveRegistryInfo();
			}
			foreach (FieldInfo field in typeof(misReg).GetFields())
			{
				Console.WriteLine(field.Name + "=" + field.GetValue(reg));
			}
		}
	}
}
