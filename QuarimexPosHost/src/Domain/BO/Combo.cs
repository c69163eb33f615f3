namespace Quarimex.Pos.Domain.BO
{
    public class Combo : Entity
    {
        public virtual string Name { get; set; }
        public virtual decimal Price { get; set; }
        /// <summary>Comma-separated product codes; the combo needs one item of each.</summary>
        public virtual string ProductCodes { get; set; }
    }
}
