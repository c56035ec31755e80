// Starts the game at the Title scene, then passes the player's commands from standard input, a line each.
Player.Start();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    Player.Run(line);
}
