/// <summary>
/// Holds one record: an id string, six term strings and four integers, all public and set field by
/// field from the matching constructor arguments. The constructor does no checks, so nulls and any
/// integer values are stored as given.
/// </summary>
public class SelectFlowchartData
{
    public string id, term_only, term_if, term_if_else, term_if_not, term_if_not_else, term_mulit_else;
    public int level, loop_flag, cos_time_flag, weather;

    public SelectFlowchartData(string i_id, string i_term_only, string i_term_if, string i_term_if_else,
        string i_term_if_not, string i_term_if_not_else, string i_term_mulit_else, int i_level,
        int i_loop_flag, int i_cos_time_flag, int i_weather)
    {
        id = i_id;
        term_only = i_term_only;
        term_if = i_term_if;
        term_if_else = i_term_if_else;
        term_if_not = i_term_if_not;
        term_if_not_else = i_term_if_not_else;
        term_mulit_else = i_term_mulit_else;
        level = i_level;
        loop_flag = i_loop_flag;
        cos_time_flag = i_cos_time_flag;
        weather = i_weather;
    }
}
