// The console host that stands in for the phone: it starts the app on the platform stand-in, shows each page as
// text and reads the user's commands, one a line, until "sair".
using System;
using MELROREX.Host;

var telefone = new Telefone();
Console.WriteLine(telefone.Tela());

string linha;
while ((linha = Console.ReadLine()) != null && linha.Trim() != "sair")
{
    try
    {
        telefone.Executar(linha);
    }
    catch (InvalidOperationException e)
    {
        Console.WriteLine(e.Message);
    }

    Console.WriteLine(telefone.Tela());
}
