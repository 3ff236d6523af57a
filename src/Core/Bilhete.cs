/*
 * Holds one ticket option: its id, name, cost and the number of transfers it allows, with a
 * purchase flag that the constructor always starts at false.
 */
using System;
using SQLite;

namespace Core
{
    public class Bilhete
    {
        public int BilheteId { get; set; }
        public String Nome { get; set; }
        public Decimal CustoBilhete { get; set; }
        public int QuantidadeBaldeacoesValidas { get; set; }
        public Boolean Comprado { get; set; }

        public Bilhete(int id, String nome, Decimal custoBilhete, int qtdBaldeacoesValidas)
        {
            BilheteId = id;
            Nome = nome;
            CustoBilhete = custoBilhete;
            QuantidadeBaldeacoesValidas = qtdBaldeacoesValidas;
            Comprado = false;
        }
    }
}
