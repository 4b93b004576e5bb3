// Example: prints the code Manve computes for a machine string, e.g. `mono ManveExample.exe MACHINE-01`.
namespace Teltatec.Example
{
	class Program
	{
		static void Main(string[] args)
		{
			string mc = args.Length > 0 ? args[0] : "MACHINE-01";
			System.Console.WriteLine(new Manve(mc).CMC());
		}
	}
}
