// Usage: dotnet run --project example -- SOURCE DESTINATION "text"
using System;
using GoogleTranslatorAPI;

Console.WriteLine(new GoogleTransAPI(args[0], args[1]).TranslateText(args[2]));
