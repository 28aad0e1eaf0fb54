/*
 * A command-line tool that adds an assembly file to the global assembly cache, or removes it,
 * through the EnterpriseServices Publish class. It reports the outcome only through the process
 * exit code. Main checks the argument count first, then that the file exists, then the verb, and
 * each failed check sets its own code from 1 to 4.
 */
using System;
using System.EnterpriseServices;
using System.EnterpriseServices.Internal;
using System.IO;

namespace GacInstall
{
    class CGacInstall
    {
        public static void Main(string[] args)
        {
            // Exactly two arguments are expected, the verb and then the file path; any other count
            // prints the usage text and exits with 1.
            if (args.Length != 2)
            {
                Console.WriteLine("GacInstall 1.0");
                Console.WriteLine("");
                Console.WriteLine("  Copyright 2004-2005 - All rights reserved");
                Console.WriteLine("  Written by Jane Doe (http://www.tool-author.example/)");
                Console.WriteLine("");
                Console.WriteLine("The syntax of this tool is:");
                Console.WriteLine("");
                Console.WriteLine("For install your helloworld.dll into GAC type:");
                Console.WriteLine("");
                Console.WriteLine("    gacinstall install helloworld.dll");
                Console.WriteLine("");
                Console.WriteLine("For remove your helloworld.dll from GAC type:");
                Console.WriteLine("");
                Console.WriteLine("    gacinstall remove helloworld.dll");
                Console.WriteLine("");
                Console.WriteLine("Exit codes:");
                Console.WriteLine("");
                Console.WriteLine("0 - No error, Successful operation");
                Console.WriteLine("1 - Invalid params number, showing this help");
                Console.WriteLine("2 - File in argument 1 doesn't exists");
                Console.WriteLine("3 - Invalid argument 0 (must be \"install\" or \"remove\")");
                Console.WriteLine("4 - Exception raised by the publish class method invocation");
                Environment.ExitCode = 1;
                return;
            }

            // The existence check comes before Publish is created, so a missing path exits with 2
            // without touching the cache.
            if (File.Exists(args[1]) == false)
            {
                Environment.ExitCode = 2;
                return;
            }

            Publish p = new Publish();

            try
            {
                // String.Compare here is case-sensitive, so "Install" does not match either verb
                // and ends with exit code 3.
                if (String.Compare(args[0], "install") == 0)
                {
                    p.GacInstall(args[1]);
                }
                else if (String.Compare(args[0], "remove") == 0)
                {
                    p.GacRemove(args[1]);
                }
                else
                {
                    Environment.ExitCode = 3;
                    return;
                }
            }
            catch
            {
                // An exception from either Publish call only sets code 4, and its details are not
                // printed.
                Environment.ExitCode = 4;
                return;
            }

            // Reached only when the chosen Publish call returned without throwing.
            Environment.ExitCode = 0;
        }
    }
}
