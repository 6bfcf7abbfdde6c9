/*
 * Runs the game on the console, reading commands from standard input and printing the screen.
 */
using System;

Host.Run(Console.In, Console.Out);
