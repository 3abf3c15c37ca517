/*
 * Data-form UI contracts: IXDataUI2 loads a form with its BobData, fills in the response, or
 * builds standard login controls exposing Username and Password.
 */
using jabber.protocol.iq;
using jabber.protocol.x;

namespace RenriVel.Protocols.Jabber
{
	public interface IXDataUI
	{
		bool GetData();
		bool GetData2();
	}

	public interface IXDataUI2
	{
		bool IsStandardLoginScreen { get; }

		string Username { get; }
		string Password { get; }

		void FillInResponse(Data x);
		void LoadForm(Data x, BobData[] bobData);
		void CreateStandardLoginControls(string instructions);
	}
}
