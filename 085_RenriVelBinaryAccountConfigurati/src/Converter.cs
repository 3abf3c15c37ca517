/*
 * Maps a binary-store configuration to the accounts-layer interface by delegating the mapping to
 * ManualMapper.
 */
using RenriVel.Accounts;
using RenriVel.BinaryAccountConfiguration.Dto;

namespace RenriVel.BinaryAccountConfiguration
{
    public class Converter
    {
        public RenriVel.Accounts.IAccountConfiguration Convert(RenriVel.BinaryAccountConfiguration.Dto.IAccountConfiguration source)
        {
            return ManualMapper.ToIAccountConfiguration(source);
        }
    }
}
