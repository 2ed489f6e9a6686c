// Stand-in for the phone: starts Timelapse, takes the user's actions as typed lines and prints
// what the screen shows (see README.md).
using PhoneHost;

Phone phone = new Phone(Console.Out);
phone.Start();
string line;
while ((line = Console.ReadLine()) != null && phone.Type(line))
{
}
