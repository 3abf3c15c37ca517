/*
 * Single-member contract returning a generated string whose format the contract leaves open.
 */
namespace RenriVel.Protocols.AI;

public interface IClientAIIdentityProvider
{
    string GeneratePersonalString();
}
