// The tests reach the protocol codecs and other internal classes of the program.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RenriVel.Tests")]
