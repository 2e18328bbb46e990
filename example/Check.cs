/*
 * Prints the accessibility check for each command-line address, then the Steam Community check.
 */
#:project ../src
using System;
using Steam_Desktop_Authenticator;

foreach (string address in args)
{
    Console.WriteLine(address + ": " + await SteamNetClient.CheckUrlAccessibility(address));
}
Console.WriteLine("Steam Community: " + await SteamNetClient.CheckSteamCommunityNetwork());
