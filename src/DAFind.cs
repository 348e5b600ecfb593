using System;
using System.Net;

namespace AM_Registra_Impronte
{
	/// <summary>
	/// A vending machine that answered the discovery.
	/// </summary>
	public class DAFind
	{
		public string Matricola;
		public IPAddress Address;
		public string Versione;
		public bool IsAndroid;
		
		public DAFind(string matricola, IPAddress address, string versione, bool isAndroid)
		{
			Matricola = matricola;
			Address = address;
			Versione = versione;
			IsAndroid = isAndroid;
		}
	}
}
